/*
 * Serves as the shared base for list functions that take three arguments: a list, an expression
 * resolved per list item, and a default expression. It fixes the argument count at three and
 * exposes slots 1 and 2 as ItemExpression and DefaultExpression. The type and property collectors
 * walk list, item and default in that order. They give the item expression the list's item type
 * context and the other two the caller's context. Text output reads the concrete subclass's
 * OperationCode or DisplayOperationCode property by reflection.
 */
using System.Linq;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using Dalritor.Core.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// Subclasses must declare public properties named OperationCode and DisplayOperationCode;
    /// GetProperty returns null for a missing one, and the text methods then throw
    /// NullReferenceException.
    /// </summary>
    [LocalizedDescriptionList("ExpressionArg_List_1", "ExpressionArg_List_2", "ExpressionArg_ListTriple_2")]
    public abstract class ListBaseTripleFunction : ListBaseFunction
    {
        protected ListBaseTripleFunction(params Expression[] arguments) : base(arguments)
        {
        }

        protected override int ArgumentsCount
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Slot 1 is resolved in the list item type context rather than the caller's, as the
        /// collectors below show.
        /// </summary>
        public Expression ItemExpression
        {
            get
            {
                return Arguments[1];
            }
        }

        public Expression DefaultExpression
        {
            get
            {
                return Arguments[2];
            }
        }

        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, Common.Interfaces.IEntityIconTable entityIconTable)
        {
            // The item expression is rendered with GetListItemTypes so its properties resolve
            // against the list items, while the list and default use the caller's types.
            return $"{GetType().GetProperty("DisplayOperationCode").GetValue(this, null)}({List.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable)}, {ItemExpression.GetDisplayString(GetListItemTypes(entityTypes, entityManager), entityManager, expressionConverter, entityIconTable)}, {DefaultExpression.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable)})";
        }

        public override string ToString()
        {
            // Writes the arguments in the order default, item, list, which is the reverse of the
            // display string; for the static properties the subclasses declare, GetValue ignores
            // the instance passed.
            return $"{GetType().GetProperty("OperationCode").GetValue(this, null)}({DefaultExpression}, {ItemExpression}, {List})";
        }

        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
            List.CollectUsedTypes(entityTypes, result, entityManager);
            // A null item context skips the item expression, so its types are not collected; the
            // list and default are still visited.
            EntityTypeContext context = GetListItemTypes(entityTypes, entityManager);
            if (context != null)
            {
                ItemExpression.CollectUsedTypes(context, result, entityManager);
            }
            DefaultExpression.CollectUsedTypes(entityTypes, result, entityManager);
        }

        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            Dictionary<IRuntimePropertyInfo, TypeReferenceSite> dictionary = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            // AddTargetSiteRangeDistinct merges each sub-expression's sites into one dictionary
            // keyed by property.
            TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, List.CollectUsedProperties(entityTypes, entityManager));
            EntityTypeContext context = GetListItemTypes(entityTypes, entityManager);
            if (context != null)
            {
                TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, ItemExpression.CollectUsedProperties(context, entityManager));
            }
            TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, DefaultExpression.CollectUsedProperties(entityTypes, entityManager));
            // Every collected site gains the AggregationExpression flag: a property found with
            // site S comes back as S | AggregationExpression.
            return dictionary.Keys.ToDictionary((IRuntimePropertyInfo key) => key, (IRuntimePropertyInfo key) => dictionary[key] | TypeReferenceSite.AggregationExpression);
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            List<CombinedEntityPropertyInfo> combinedEntityPropertyInfos = new List<CombinedEntityPropertyInfo>();
            // The list item type is placed first, then the given types follow without duplicates
            // via Union; the list and the default expression still see only the original types.
            EntityType first = GetListItemType(entityTypes.First());
            List<EntityType> entityTypes2 = new List<EntityType>
            {
                first
            }.Union(entityTypes).ToList();
            combinedEntityPropertyInfos.AddRangeDistinct(List.GetCombinedEntityPropertyInfos(entityTypes, model));
            combinedEntityPropertyInfos.AddRangeDistinct(ItemExpression.GetCombinedEntityPropertyInfos(entityTypes2, model));
            combinedEntityPropertyInfos.AddRangeDistinct(DefaultExpression.GetCombinedEntityPropertyInfos(entityTypes, model));
            return combinedEntityPropertyInfos;
        }

        public override IEnumerable<Expression> GetSubExpressions()
        {
            // ItemExpression is not returned, so callers enumerating sub-expressions through this
            // method reach only the list and the default.
            return new []
            {
                List,
                DefaultExpression
            };
        }

        /// <summary>
        /// Dispatches to the visitor overload for ListBaseTripleFunction; each concrete subclass
        /// overrides this to reach its own overload.
        /// </summary>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
