/*
 * Formats a list of all entities of one type. It takes the entity type to select from the type
 * argument of the function. It adds no condition that ties the list to the outer entity.
 */
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    using DataStruct.EntityFilter.Expressions.ListExpressions;
    using DataStruct.EntityFilter.Utilities;
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;

    [EntityFilterExpression(typeof(CreateByTypeListFunction))]
    internal class CreateByTypeListFormatter : BaseCreateListExpression
    {
        #region Methods

        protected internal override bool GenerateMainCondition(
           ICalculationToSql calculationToSql, CreateListBaseFunction function, CalculationFormatterContext propertyContext, CalculationFormatterContext context, SqlSelectQuery result)
        {
            // Returning true without setting result.Condition leaves the list unrestricted by the
            // outer entity, and reports success to the caller.
            return true;
        }

        protected override EntityType GetSelectEntityType(CalculationFormatterContext context, Expression expression)
        {
            CreateByTypeListFunction exp = expression as CreateByTypeListFunction;
            // The cast assumes the expression is the function type registered in the attribute.
            // TypeProperty.Argument is the entity type name looked up in the model.
            return context.Model.GetEntityType(exp.TypeProperty.Argument);
        }

        #endregion
    }
}
