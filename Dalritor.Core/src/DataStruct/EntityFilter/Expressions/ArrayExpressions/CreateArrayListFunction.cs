/*
 * Builds a list from an array property of the current record. It reads the elements, sorts a copy,
 * keeps those for which the condition is true, and optionally maps each one to a named item
 * property. It then reverses the result and cuts it to size as asked. The item type and the array
 * property come from the first argument; Sorting and Condition come from the base list function.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions
{
    /// <summary>
    /// The elements of an array property of the current record that meet the condition, or, when
    /// the array property names an item property, the values of that property.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_ListCreateArray")]
    [LocalizedDescription("ExpressionDescription_ListCreateArray", true)]
    public class CreateArrayListFunction : CreateListBaseFunction
    {
        public CreateArrayListFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public ArrayEntityPropertyExpression ArrayProperty => Arguments[0] as ArrayEntityPropertyExpression;

        public override EntityType GetListItemType(EntityType type)
        {
            return ArrayProperty?.GetListItemType(type);
        }

        public override IEnumerable<IEntity> EvaluateList(ExpressionContext context, int top, bool isInverse)
        {
            // A missing record, or a value that is not a sequence of entities, gives null, not an
            // empty list.
            var elements = context.Entity?[ArrayProperty.ArrayPropertyName] as IEnumerable<IEntity>;
            if (elements == null)
            {
                return null;
            }

            // Sorting works on this copy, so the record's own array keeps its order.
            var list = elements.ToList();
            // Only a constant sort string is used, and an empty one is passed on as null.
            var sortString = (Sorting as ConstantExpression)?.Value as string;
            EntitySortUtils.Sort(list, string.IsNullOrEmpty(sortString) ? null : sortString);

            IEnumerable<IEntity> result = list;
            // A null or empty condition keeps every element. Otherwise an element passes only when
            // evaluation returns boolean true; any other result, including null, drops it.
            if (!(Condition is NullFunction) && !(Condition is EmptyExpression))
            {
                result = result.Where(element =>
                {
                    string errorMessage;
                    return context.ExpressionEvaluator.Evaluate(Condition, element, out errorMessage, context.ContainerEntities) is bool passed && passed;
                });
            }

            if (!string.IsNullOrEmpty(ArrayProperty.ItemPropertyName))
            {
                // Elements whose item property is not an entity are dropped, so the count can
                // shrink here.
                result = result.Select(element => element[ArrayProperty.ItemPropertyName] as IEntity).Where(item => item != null);
            }

            // Reversal comes after filtering and mapping, so top then takes from the end. With
            // five matches, isInverse and top 2, the result is the fifth then the fourth.
            if (isInverse)
            {
                result = result.Reverse();
            }

            // A negative top means no limit.
            return top >= 0 ? result.Take(top).ToList() : result.ToList();
        }

        public static string OperationCode => "CreateArrayList";

        public static string DisplayOperationCode => CommonResource.Properties.Resources.Expressions_CreateArrayList;

        public override object Clone()
        {
            return new CreateArrayListFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new CreateArrayListFunction(args);
        }
    }
}
