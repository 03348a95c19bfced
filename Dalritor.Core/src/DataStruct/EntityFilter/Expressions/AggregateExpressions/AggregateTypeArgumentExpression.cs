using System.Collections.Generic;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions
{
    /// <summary>
    /// The name of an entity type whose records a list or array is made of.
    /// </summary>
    public class AggregateTypeArgumentExpression : AggregateArgumentExpression
    {
        public AggregateTypeArgumentExpression(string entityTypeName) : base(entityTypeName)
        {
        }

        /// <summary>
        /// The named type, so the records' type is known to whoever checks the list.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            var type = typeContext.Model.GetEntityType(Argument);
            return type == null ? ExpressionType.AggregateType() : ExpressionType.EntityType(type);
        }

        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
            var type = entityTypes.Model.GetEntityType(Argument);
            if (type != null)
            {
                result.Add(type);
            }
        }

        public override object Clone()
        {
            return new AggregateTypeArgumentExpression(Argument) { Position = Position };
        }

        public override Expression Copy(params Expression[] args)
        {
            return new AggregateTypeArgumentExpression(Argument);
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
