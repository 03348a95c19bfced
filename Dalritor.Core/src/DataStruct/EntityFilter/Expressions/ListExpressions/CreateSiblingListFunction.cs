/*
 * A list function whose items are records of the current record's own type, narrowed to those
 * sharing the current record's value of the reference expression in argument 0. EvaluateList
 * evaluates that expression on the current record, turns the value into a constant equality added
 * to the condition, and hands the result to the base class's GetEntities.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// The records of the current record's type that have the same value of the reference property
    /// as the current record and meet the condition; without a reference property, all records of
    /// the type.
    /// </summary>
    public class CreateSiblingListFunction : CreateListBaseFunction
    {
        public CreateSiblingListFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public Expression ReferenceProperty => Arguments[0];

        public override EntityType GetListItemType(EntityType type)
        {
            return type;
        }

        public override IEnumerable<IEntity> EvaluateList(ExpressionContext context, int top, bool isInverse)
        {
            var condition = Condition;
            // A NullFunction in argument 0 means no reference property, so the condition is left
            // as it is.
            if (!(ReferenceProperty is NullFunction))
            {
                string errorMessage;
                var value = context.ExpressionEvaluator.Evaluate(ReferenceProperty, context.Entity, out errorMessage);
                // If the current record's value is 42, the query condition becomes Condition AND
                // ReferenceProperty = 42; the current record itself matches the equality too.
                condition = Expression.And(Condition, Expression.Equal(ReferenceProperty, Expression.Constant(value)));
            }

            return GetEntities(context, context.EntityType, condition, top, isInverse);
        }

        public static string OperationCode => "CreateSiblingList";

        public static string DisplayOperationCode => CommonResource.Properties.Resources.Expressions_CreateSiblingList;

        public override object Clone()
        {
            return new CreateSiblingListFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new CreateSiblingListFunction(args);
        }
    }
}
