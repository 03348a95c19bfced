/*
 * Formats a list of entities of the outer entity's own type that share one property value with it.
 * The same reference property is formatted twice, once for the list item and once for the parent
 * context. The two results are joined with equality. A NullFunction reference yields an empty
 * condition.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    using System;
    using DataStruct.EntityFilter.Expressions.CommonExpressions;
    using DataStruct.EntityFilter.Expressions.ListExpressions;
    using DataStruct.EntityFilter.Utilities;
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;

    [EntityFilterExpression(typeof(CreateSiblingListFunction))]
    internal class CreateSiblingListFormatter : BaseCreateListExpression
    {
        #region Methods

        protected internal override bool GenerateMainCondition(
            ICalculationToSql calculationToSql, CreateListBaseFunction expression, CalculationFormatterContext propertyContext, CalculationFormatterContext context, SqlSelectQuery result)
        {
            CreateSiblingListFunction exp = expression as CreateSiblingListFunction;

            // A NullFunction reference property sets an empty condition and reports success
            // without formatting anything, so nothing restricts the list.
            if (exp.ReferenceProperty is NullFunction)
            {
                result.Condition = new SqlConditionEmpty();
                return true;
            }

            bool isCorrect;
            Type resultType;
            SqlStatement forReferenceFilterColumn = calculationToSql.ExpressionToSql(
                    exp.ReferenceProperty, propertyContext, out isCorrect, out resultType, false);
            if (!isCorrect)
            {
                return false;
            }

            // The same expression is formatted again against context.ParentContext. The condition
            // then compares the item's value with the outer entity's value of the same property.
            SqlStatement forSiblingPropertyColumn = calculationToSql.ExpressionToSql(
                    exp.ReferenceProperty, context.ParentContext, out isCorrect, out resultType, false);
            if (!isCorrect)
            {
                return false;
            }

            result.Condition = new SqlCondition(
                forReferenceFilterColumn, SqlRelationOperators.Equal, forSiblingPropertyColumn, false);
            return true;
        }

        protected override EntityType GetSelectEntityType(CalculationFormatterContext context, Expression expression)
        {
            // Siblings have the same type as the outer entity, so the select type is
            // context.MainType.
            return context.MainType;
        }

        #endregion
    }
}
