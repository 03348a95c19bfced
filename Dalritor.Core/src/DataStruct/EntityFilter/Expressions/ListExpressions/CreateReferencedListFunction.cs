using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// The records of a type whose reference property points to the current record (or to the
    /// value of the current record's root property) and that meet the condition.
    /// </summary>
    public class CreateReferencedListFunction : CreateListBaseFunction
    {
        public CreateReferencedListFunction(params Expression[] arguments) : base(arguments)
        {
        }

        /// <summary>
        /// The property argument is given as its text, "Type.Property" or "Root:Type.Property".
        /// </summary>
        public CreateReferencedListFunction(string aggregatePropertyName, params Expression[] arguments)
            : this(new Expression[] { new AggregatePropertyArgumentExpression(aggregatePropertyName) }.Concat(arguments).ToArray())
        {
        }

        public AggregatePropertyArgumentExpression ReferenceProperty => Arguments[0] as AggregatePropertyArgumentExpression;

        public override EntityType GetListItemType(EntityType type)
        {
            return ReferenceProperty == null ? null : type.Model.GetEntityType(ReferenceProperty.TypeName);
        }

        /// <summary>
        /// The condition is extended with "Property = container", the container being the current
        /// record or its root property.
        /// </summary>
        public override IEnumerable<IEntity> EvaluateList(ExpressionContext context, int top, bool isInverse)
        {
            Expression container = string.IsNullOrEmpty(ReferenceProperty.RootPropertyName)
                ? Expression.ArrayContainerPropertyExpression(1)
                : Expression.ArrayContainerPropertyExpression(ReferenceProperty.RootPropertyName, 1);
            var condition = Expression.And(Condition, Expression.Equal(Expression.EntityProperty(ReferenceProperty.PropertyName), container));
            return GetEntities(context, context.Model.GetEntityType(ReferenceProperty.TypeName), condition, top, isInverse);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 0)
            {
                return ExpressionType.AggregateProperty();
            }
            return base.GetParameterExpressionType(i, typeContext);
        }

        public static string OperationCode => "CreateReferencedList";

        public static string DisplayOperationCode => CommonResource.Properties.Resources.Expressions_CreateReferencedList;

        public override object Clone()
        {
            return new CreateReferencedListFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new CreateReferencedListFunction(args);
        }
    }
}
