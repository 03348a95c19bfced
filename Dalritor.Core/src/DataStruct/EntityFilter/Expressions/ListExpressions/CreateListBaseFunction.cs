/*
 * Shared machinery for functions that build a list of records: subclasses name the item type and
 * how argument 0 becomes records, while this class types the expression, queries the records and
 * walks the arguments for used types and properties. GetEntities turns the condition, the sort
 * string and the child type names into RetrieveOptions and passes them to the entity manager. The
 * walks read argument 0 against the outer type context and arguments 1 to 3 against a context
 * whose This is the item type, so a condition on item properties resolves against the items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// Base for the functions that make a list of records: argument 0 defines where the records
    /// come from, then the condition they must meet, the sort string ("Name;-;Date") and the
    /// child types the list is limited to ("A;B"). The last three refer to the list items.
    /// </summary>
    public abstract class CreateListBaseFunction : FunctionExpression, IListDefinitionExpression
    {
        protected CreateListBaseFunction(params Expression[] arguments) : base(arguments)
        {
        }

        protected override int ArgumentsCount => 4;

        public Expression ListDefinition => Arguments[0];

        public Expression Condition => Arguments[1];

        public Expression Sorting => Arguments[2];

        public Expression ChildTypes => Arguments[3];

        public abstract EntityType GetListItemType(EntityType type);

        public virtual EntityTypeContext GetListItemTypes(EntityTypeContext types, IEntityManager entityManager)
        {
            var itemType = GetListItemType(types.This);
            // An unknown item type gives null, which makes the used-type and used-property walks
            // skip arguments 1 to 3.
            return itemType == null ? null : new EntityTypeContext(itemType, types);
        }

        /// <summary>
        /// The records of the list for the context's entity; top -1 means all, isInverse reads the
        /// list in reverse of its sort order.
        /// </summary>
        public abstract IEnumerable<IEntity> EvaluateList(ExpressionContext context, int top, bool isInverse);

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            var itemType = GetListItemType(typeContext.This);
            // Without an item type the expression is still typed, as a list of any type.
            return ExpressionType.ListEntityType(itemType == null ? ExpressionType.AnyType() : ExpressionType.EntityType(itemType));
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 1)
            {
                return ExpressionType.GetBooleanType(typeContext.Model);
            }
            // Sorting and child types are strings; position 0 is left to the base class or to a
            // subclass override.
            if (i == 2 || i == 3)
            {
                return ExpressionType.GetStringType(typeContext.Model);
            }
            return base.GetParameterExpressionType(i, typeContext);
        }

        /// <summary>
        /// Records of the item type that meet the condition, in the list's sort order. The
        /// condition may name the context's entity as the level 1 container.
        /// </summary>
        protected IEnumerable<IEntity> GetEntities(ExpressionContext context, EntityType itemType, Expression condition, int top, bool isInverse)
        {
            if (itemType == null)
            {
                // Callers get null, not an empty sequence, when the item type is unknown.
                return null;
            }

            // The condition is cloned before ContainerEntities is set on it, so one evaluation
            // does not change the stored Condition argument.
            var filter = (Expression)condition.Clone();
            filter.ContainerEntities = context.ContainerEntities;
            filter = filter.ApplyExtendedData(context.Entity, itemType);

            // Only a constant string is used as the sort string; any other expression, or an empty
            // string, falls back to the item type's default sort rules.
            var sortString = (Sorting as ConstantExpression)?.Value as string;
            var sortRules = string.IsNullOrEmpty(sortString)
                ? EntitySortUtils.GetSortRules(itemType)
                : EntitySortUtils.GetSortRules(itemType, sortString);

            // Each order flag is true for an Ascending rule when isInverse is false and for any
            // other direction when isInverse is true, so reading in reverse flips every rule.
            var options = new RetrieveOptions(itemType)
            {
                Filter = filter,
                OrderProperties = sortRules.Select(pair => new Tuple<CombinedEntityPropertyInfo, bool>(
                    new CombinedEntityPropertyInfo(itemType, pair.Key.Path), (pair.Value == SortDirection.Ascending) != isInverse)).ToList()
            };

            var childTypes = (ChildTypes as ConstantExpression)?.Value as string;
            if (!string.IsNullOrEmpty(childTypes))
            {
                // Names the model cannot resolve are dropped: with "A;X" and no type X, the list
                // is limited to A alone.
                options.PossibleChildTypes = childTypes.Split(';').Select(itemType.Model.GetEntityType).Where(it => it != null).ToList();
            }

            // A negative top, such as -1, leaves Top unset, so no limit is applied here.
            if (top >= 0)
            {
                options.Top = top;
            }

            return context.EntityManager.GetEntities(options);
        }

        /// <summary>
        /// The list definition is read against the outer types; the condition, sorting and child
        /// types against the list item types.
        /// </summary>
        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
            ListDefinition.CollectUsedTypes(entityTypes, result, entityManager);
            EntityTypeContext context = GetListItemTypes(entityTypes, entityManager);
            if (context != null)
            {
                // The item type counts as used even when no later argument refers to it.
                result.Add(context.This);
                foreach (var argument in Arguments.Skip(1))
                {
                    argument.CollectUsedTypes(context, result, entityManager);
                }
            }
        }

        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            var dictionary = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, ListDefinition.CollectUsedProperties(entityTypes, entityManager));
            EntityTypeContext context = GetListItemTypes(entityTypes, entityManager);
            if (context != null)
            {
                foreach (var argument in Arguments.Skip(1))
                {
                    TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, argument.CollectUsedProperties(context, entityManager));
                }
            }
            return dictionary;
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            var result = new List<CombinedEntityPropertyInfo>();
            result.AddRangeDistinct(ListDefinition.GetCombinedEntityPropertyInfos(entityTypes, model));
            // The first element of entityTypes is taken as the current type, so the list must not
            // be empty.
            var itemType = GetListItemType(entityTypes.First());
            if (itemType != null)
            {
                // The item type goes first and Union drops repeats: for a sibling list of type T
                // over [T, P] the result is [T, P].
                var itemTypes = new List<EntityType> { itemType }.Union(entityTypes).ToList();
                foreach (var argument in Arguments.Skip(1))
                {
                    result.AddRangeDistinct(argument.GetCombinedEntityPropertyInfos(itemTypes, model));
                }
            }
            return result;
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
