using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// Base for list functions over the numbers the item expression gives: the values are
    /// summed, an element whose value is null counts with the default expression's value, and
    /// the subclass turns the sum and the element count into the result.
    /// </summary>
    public abstract class ListBaseNumberFunction : ListBaseTripleFunction
    {
        protected ListBaseNumberFunction(params Expression[] arguments) : base(arguments)
        {
        }

        protected abstract object EvaluateNumber(object number, int count);

        public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
        {
            List<object> values = GetValueList(ItemExpression, list, context.ExpressionEvaluator);
            if (values.Any(value => value == null))
            {
                var defaultValue = context.ExpressionEvaluator.Evaluate(context, DefaultExpression);
                values = values.Select(value => value ?? defaultValue).ToList();
            }

            var numbers = values.Where(value => value != null).ToList();
            object sum;
            // The widest type present decides the type of the sum, as in addition: double, then
            // decimal, then int.
            if (numbers.Any(value => value is double || value is float))
            {
                sum = numbers.Sum(value => Convert.ToDouble(value));
            }
            else if (numbers.Any(value => value is decimal))
            {
                sum = numbers.Sum(value => Convert.ToDecimal(value));
            }
            else
            {
                sum = numbers.Sum(value => Convert.ToInt32(value));
            }

            return EvaluateNumber(sum, list.Length);
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
