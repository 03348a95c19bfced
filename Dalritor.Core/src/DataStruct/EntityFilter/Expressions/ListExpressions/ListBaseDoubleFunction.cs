/*
 * Supplies two-argument list functions with their display text and with the types and properties
 * they use, keeping argument 0 as the list and argument 1 as the item expression. Each method
 * handles the list against the caller's types and the item expression against the list's item
 * types, which it asks the list definition for through GetListItemTypes or GetListItemType.
 * Results from both parts are merged without duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// Base for list functions with two arguments: the list and an item expression evaluated per
    /// list element.
    /// </summary>
    [LocalizedDescriptionList("ExpressionArg_List_1", "ExpressionArg_List_2")]
    public abstract class ListBaseDoubleFunction : ListBaseFunction
    {
        protected ListBaseDoubleFunction(params Expression[] arguments) : base(arguments)
        {
        }

        /// <summary>
        /// The list takes position 0 and the item expression position 1, which ItemExpression
        /// reads.
        /// </summary>
        protected override int ArgumentsCount => 2;

        public Expression ItemExpression => Arguments[1];

        /// <summary>
        /// The item expression is rendered against the list item types, the list against the
        /// outer types.
        /// </summary>
        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, Common.Interfaces.IEntityIconTable entityIconTable)
        {
            // DisplayOperationCode is found by name on the runtime type, so each concrete subclass
            // must declare it as a public static property; the result looks like Name(list, item).
            return $"{GetType().GetProperty("DisplayOperationCode").GetValue(this, null)}({List.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable)}, {ItemExpression.GetDisplayString(GetListItemTypes(entityTypes, entityManager), entityManager, expressionConverter, entityIconTable)})";
        }

        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
            List.CollectUsedTypes(entityTypes, result, entityManager);
            // When no item type context comes back, the item expression's types are not collected.
            EntityTypeContext context = GetListItemTypes(entityTypes, entityManager);
            if (context != null)
            {
                ItemExpression.CollectUsedTypes(context, result, entityManager);
            }
        }

        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            Dictionary<IRuntimePropertyInfo, TypeReferenceSite> dictionary = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, List.CollectUsedProperties(entityTypes, entityManager));
            EntityTypeContext context = GetListItemTypes(entityTypes, entityManager);
            if (context != null)
            {
                TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, ItemExpression.CollectUsedProperties(context, entityManager));
            }
            // Each property, from the list or the item, keeps its own sites and gains the
            // AggregationExpression flag.
            return dictionary.Keys.ToDictionary((IRuntimePropertyInfo key) => key, (IRuntimePropertyInfo key) => dictionary[key] | TypeReferenceSite.AggregationExpression);
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            List<CombinedEntityPropertyInfo> combinedEntityPropertyInfos = new List<CombinedEntityPropertyInfo>();
            // The item expression sees the list item type first, then the outer types; Union drops
            // any repeat, so an outer type equal to the item type appears once, at the front.
            EntityType first = GetListItemType(entityTypes.First());
            List<EntityType> entityTypes2 = new List<EntityType>
            {
                first
            }.Union(entityTypes).ToList();
            // AddRangeDistinct keeps each info once across both parts.
            combinedEntityPropertyInfos.AddRangeDistinct(List.GetCombinedEntityPropertyInfos(entityTypes, model));
            combinedEntityPropertyInfos.AddRangeDistinct(ItemExpression.GetCombinedEntityPropertyInfos(entityTypes2, model));
            return combinedEntityPropertyInfos;
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
