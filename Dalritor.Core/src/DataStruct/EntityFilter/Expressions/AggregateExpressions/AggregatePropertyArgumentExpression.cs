using System.Collections.Generic;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions
{
    /// <summary>
    /// A property of an entity type, written "Type.Property" or "Root:Type.Property": the records
    /// of Type whose Property refers to the current record, or to its Root property when given.
    /// The property may be a path, e.g. "Order.Lines.Items".
    /// </summary>
    public class AggregatePropertyArgumentExpression : AggregateArgumentExpression
    {
        public AggregatePropertyArgumentExpression(string argument) : base(argument)
        {
            var typeAndProperty = argument ?? string.Empty;
            var rootEnd = typeAndProperty.IndexOf(':');
            if (rootEnd >= 0)
            {
                RootPropertyName = typeAndProperty.Substring(0, rootEnd);
                typeAndProperty = typeAndProperty.Substring(rootEnd + 1);
            }

            var typeEnd = typeAndProperty.IndexOf('.');
            TypeName = typeEnd < 0 ? typeAndProperty : typeAndProperty.Substring(0, typeEnd);
            PropertyName = typeEnd < 0 ? string.Empty : typeAndProperty.Substring(typeEnd + 1);
        }

        /// <summary>
        /// The property of the current record that the referencing property must equal; null when
        /// it must equal the record itself.
        /// </summary>
        public string RootPropertyName { get; }

        public string TypeName { get; }

        public string PropertyName { get; }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.AggregateProperty();
        }

        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
            var type = entityTypes.Model.GetEntityType(TypeName);
            if (type != null)
            {
                result.Add(type);
            }
        }

        public override object Clone()
        {
            return new AggregatePropertyArgumentExpression(Argument) { Position = Position };
        }

        public override Expression Copy(params Expression[] args)
        {
            return new AggregatePropertyArgumentExpression(Argument);
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
