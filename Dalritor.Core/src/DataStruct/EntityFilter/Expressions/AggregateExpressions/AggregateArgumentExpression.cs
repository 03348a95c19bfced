/*
 * Base for leaf nodes that name an entity type or property inside list and array functions. The
 * text is kept exactly as written and shown unchanged by both ToString and GetDisplayString. Such
 * a node has no sub-expressions, no used properties and no combined property infos. Subclasses
 * supply the expression type, the used types and copying.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions
{
    /// <summary>
    /// A name written as an argument of a list or array function: an entity type, or a property
    /// of one. The text is kept as written.
    /// </summary>
    public abstract class AggregateArgumentExpression : Expression
    {
        protected AggregateArgumentExpression(string argument)
        {
            Argument = argument;
        }

        public string Argument { get; }

        public override string ToString()
        {
            return Argument;
        }

        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            return Argument;
        }

        public override IEnumerable<Expression> GetSubExpressions()
        {
            return Enumerable.Empty<Expression>();
        }

        /// <summary>
        /// Empty because a bare name reads no property; the subclasses report the named type
        /// through CollectUsedTypes instead.
        /// </summary>
        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            return new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            return new List<CombinedEntityPropertyInfo>();
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
