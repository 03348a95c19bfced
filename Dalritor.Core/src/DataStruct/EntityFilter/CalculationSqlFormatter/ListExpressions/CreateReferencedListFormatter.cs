/*
 * Builds the condition that links a referenced list to the outer entity. When the referenced
 * property is array-typed, the items are joined through a link table with an EXISTS subquery that
 * matches two id columns. Otherwise the reference property of each item is compared for equality
 * with either the outer entity's uid parameter or a root property of the parent context. Both
 * paths format their sides through calculationToSql. A formatting failure returns false and leaves
 * result.Condition unset.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CustomModel;
    using DataStruct.EntityFilter.Expressions;
    using DataStruct.EntityFilter.Expressions.ListExpressions;
    using DataStruct.EntityFilter.Utilities;
    using DataStruct.Helpers;
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;

    [EntityFilterExpression(typeof(CreateReferencedListFunction))]
    internal class CreateReferencedListFormatter : BaseCreateListExpression
    {
        #region Methods

        protected internal override bool GenerateMainCondition(
            ICalculationToSql calculationToSql, CreateListBaseFunction expression, CalculationFormatterContext propertyContext, CalculationFormatterContext context, SqlSelectQuery result)
        {
            CreateReferencedListFunction exp = expression as CreateReferencedListFunction;

            bool isCorrect;
            Type resultType;
            // An empty root property means the outer side of the match is the entity's own uid.
            // Otherwise it is the value of that root property.
            string rootProperty = exp.ReferenceProperty.RootPropertyName;

            EntityType propertyType = context.Model.GetEntityType(exp.ReferenceProperty.TypeName);

            // The link-table path is taken only when the referenced type exists in the model and
            // its property is array-typed. Every other case drops through to the plain equality
            // after this block.
            if (propertyType != null)
            {
                IRuntimePropertyInfo p = propertyType.GetProperty(
                    exp.ReferenceProperty.PropertyName, true);
                if (p != null && MetaPropertyHelper.IsArrayTypeProperty(p))
                {
                    // Example: PropertyName "Order.Tags" splits into ["Order", "Tags"], so
                    // entityPath is "Order" and arrayPropertyName is "Tags". A single-part name
                    // "Tags" gives an empty entityPath and arrayPropertyName "Tags".
                    string[] parts = exp.ReferenceProperty.PropertyName.Split('.');
                    string entityPath = string.Join(".", parts.Take(parts.Length - 1));
                    string arrayPropertyName = parts.Last();
                    // Both the declaring class name and the element type are resolved from
                    // context.MainType, not from propertyType. The full dotted path is looked up,
                    // and then arrayPropertyName is looked up on its declaring type.
                    string mainClassName = context.MainType.GetProperty(exp.ReferenceProperty.PropertyName, null).DeclaringType.Name;
                    EntityType arrayPropertyType = MetaPropertyHelper.GetArrayElementType(
                        context.MainType.GetProperty(exp.ReferenceProperty.PropertyName, null).DeclaringType.GetProperty(arrayPropertyName, null));

                    SqlStatement forEntityPropertyColumnForRelationClass;
                    // In this branch the root property is formatted against propertyContext. The
                    // non-array branch formats it against context.ParentContext.
                    if (string.IsNullOrEmpty(rootProperty))
                    {
                        forEntityPropertyColumnForRelationClass = propertyContext.UidParameter;
                    }
                    else
                    {
                        forEntityPropertyColumnForRelationClass = calculationToSql.ExpressionToSql(
                        Expression.EntityProperty(rootProperty), propertyContext, out isCorrect, out resultType, false);
                        if (!isCorrect)
                        {
                            return false;
                        }
                    }

                    SqlStatement forEntityPropertyColumnForMainClass = context.UidParameter;
                    // With a single-part name there is no entity path to follow, so the main-class
                    // side stays context.UidParameter. Only dotted names format the leading path.
                    if (parts.Length > 1)
                    {
                        forEntityPropertyColumnForMainClass = calculationToSql.ExpressionToSql(
                            new EntityPropertyExpression(entityPath), context, out isCorrect, out resultType, false);
                        if (!isCorrect)
                        {
                            return false;
                        }
                    }

                    // Example: arrayPropertyName "Tags", declaring class "Order" and element type
                    // "Tag" give dalritor.Array_Tags_Order_Tag. The two columns compared below are
                    // Order_Id1 and Tag_Id2.
                    string tableAlias = string.Format("Array_{0}_{1}_{2}", arrayPropertyName, mainClassName, arrayPropertyType.Name);
                    SqlExistsQuery query = new SqlExistsQuery
                                           {
                                               Columns = new List<SqlStatement> { new SqlConstant(1) },
                                               From = new SqlFromClause
                                                      {
                                                          Tables = new SqlFromTableList
                                                                   {
                                                                       new SqlFromTable
                                                                       {
                                                                           Table = new SqlAliasableObject("dalritor", tableAlias),
                                                                       }
                                                                   }
                                                      },
                                               Condition = new SqlCondition
                                                           {
                                                               OperandA = forEntityPropertyColumnForRelationClass,
                                                               Operator = SqlRelationOperators.Equal,
                                                               OperandB = new SqlAliasableObject("dalritor", tableAlias, string.Format("{0}_Id1", mainClassName)),
                                                           },
                                           };
                    query.Condition.And(new SqlCondition
                                        {
                                            OperandA = forEntityPropertyColumnForMainClass,
                                            Operator = SqlRelationOperators.Equal,
                                            OperandB = new SqlAliasableObject("dalritor", tableAlias, string.Format("{0}_Id2", arrayPropertyType.Name)),
                                        });

                    // The EXISTS replaces any condition result already had, and the method returns
                    // without reaching the equality code below.
                    result.Condition = new SqlExistsCondition
                                       {
                                           Query = query,
                                       };
                    return true;
                }
            }

            // Non-array path: each list item's reference property is formatted in propertyContext
            // and becomes the left side of the equality.
            SqlStatement forReferenceFilterColumn = calculationToSql.ExpressionToSql(
                    exp.ReferenceProperty, propertyContext, out isCorrect, out resultType, false);
            if (!isCorrect)
            {
                return false;
            }

            // With no root property, items match when their reference equals the outer entity's
            // uid parameter.
            if (string.IsNullOrEmpty(rootProperty))
            {
                result.Condition = new SqlCondition(
                    forReferenceFilterColumn, SqlRelationOperators.Equal, context.UidParameter, false);
            }
            else
            {
                // With a root property, that property is formatted in the parent context, so items
                // match the outer entity's root value rather than its uid.
                SqlStatement forEntityPropertyColumn = calculationToSql.ExpressionToSql(
                    Expression.EntityProperty(rootProperty), context.ParentContext, out isCorrect, out resultType, false);
                if (!isCorrect)
                {
                    return false;
                }

                result.Condition = new SqlCondition(
                    forReferenceFilterColumn, SqlRelationOperators.Equal, forEntityPropertyColumn, false);
            }

            return true;
        }

        protected override EntityType GetSelectEntityType(CalculationFormatterContext context, Expression expression)
        {
            CreateReferencedListFunction exp = expression as CreateReferencedListFunction;
            // The list selects from the entity type named by ReferenceProperty.TypeName, the same
            // type checked for an array property above.
            return context.Model.GetEntityType(exp.ReferenceProperty.TypeName);
        }

        #endregion
    }
}
