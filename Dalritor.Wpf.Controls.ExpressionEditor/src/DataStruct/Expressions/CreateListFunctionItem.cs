/*
 * Wraps an Expression for display in a list of functions: the constructor picks a caption from the
 * expression's runtime type, ToString returns that caption so a list control can show the item,
 * and Expression gives back the wrapped value. The type tests run in a fixed order and the first
 * match sets the name; when none matches, the name stays null and ToString returns null.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
    /// <summary>
    /// Представляет элемент списка функций.
    /// </summary>
    internal class CreateListFunctionItem
    {
        private readonly string _displayName;

        public CreateListFunctionItem(EntityType entityType, Expression expression, IExpressionConverter expressionConverter)
        {
            Expression = expression;

            // All casts are done up front with as, so each variable is null unless the expression
            // is of that type; the if chain below then decides by order, and a type that passes
            // several casts takes the earliest branch.
            var arrayExpression = expression as ArrayEntityPropertyExpression;
            var entityExpression = expression as EntityPropertyExpression;
            var nullExpression = expression as NullFunction;
            var constExpression = expression as ConstantExpression;
            var aggregateExpression = expression as AggregateTypeArgumentExpression;
            var propExpression = expression as AggregatePropertyArgumentExpression;

            if (arrayExpression != null)
            {
                // The converter's display text is followed by the list item type in parentheses,
                // e.g. "Orders (Order)" when the property displays as Orders and its item type
                // prints as Order.
                _displayName = string.Format("{0} ({1})",
                                             expressionConverter.ExpressionSystemToDisplay(arrayExpression, new EntityTypeContext(entityType)),
                                             arrayExpression.GetListItemType(entityType));
            }
            else if (constExpression != null)
            {
                _displayName = constExpression.GetListItemType(entityType).GetCaption();
            }
            else if (entityExpression != null)
            {
                _displayName = string.Format("{0} ({1})",
                                             expressionConverter.ExpressionSystemToDisplay(entityExpression, new EntityTypeContext(entityType)),
                                             entityExpression.GetPropertyType(new EntityTypeContext(entityType)));
            }
            else if (nullExpression != null)
            {
                _displayName = Resources.CreateLisFunction_RootCatalog;
            }
            else if (propExpression != null)
            {
                _displayName = expressionConverter.ExpressionSystemToDisplay(propExpression, new EntityTypeContext(entityType));
            }
            else if (aggregateExpression != null)
            {
                var aggregateArgumentExpression = (AggregateArgumentExpression)aggregateExpression;
                // The aggregate's Argument is looked up as an entity type in the same model as
                // entityType, and that type's caption becomes the name.
                _displayName = entityType.Model.GetEntityType(aggregateArgumentExpression.Argument).GetCaption();
            }
        }

        public Expression Expression { get; private set; }

        public override string ToString()
        {
            return _displayName;
        }
    }
}
