/*
 * Provides a lazily expanded tree over the model's entity types. The root level gives one
 * ModelStructureNode per enabled kind. A kind node gives either one ModelCategoryNode per category
 * or the kind's root types directly, a category node gives the root types in that category, and an
 * entity type gives its non-system derived types. An optional filter is applied once in the
 * constructor over all model types to build _availableTypes, and a null set means every type is
 * available. GetChildren returns the linked objects and GetChildNodes returns the CustomTreeNode
 * wrappers, with both lists sorted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataTree.TreeLoaders
{
    public sealed class ModelStructureTreeLoader : IChildrenObjectProvider, IDisposable
    {
        private readonly EntityTypes _entityTypes;
        private readonly Predicate<EntityType> _filter;
        private readonly IDataStructService _dataStructService;
        /// <summary>
        /// When this set is present it is the rule for visibility: unlisted types are hidden, and a
        /// type with a listed ancestor is placed under that ancestor rather than at the top level.
        /// </summary>
        private readonly HashSet<EntityType> _availableTypes;
        private readonly bool _groupByCategory;
        private readonly bool _isAllParentTypesAvailable;

        /// <summary>
        /// This constructor first chains to the two-argument constructor to set the kinds and
        /// grouping. It then builds the availability set only when a filter is supplied.
        /// </summary>
        public ModelStructureTreeLoader(EntityTypes entityTypes,
            bool groupByCategory,
            Predicate<EntityType> filter,
            IDataStructService dataStructService,
            bool allParentTypesAvailable = true) : this(entityTypes, groupByCategory)
        {
            _filter = filter;
            _dataStructService = dataStructService;
            _isAllParentTypesAvailable = allParentTypesAvailable;
            if (_filter != null)
            {
                _availableTypes = new HashSet<EntityType>();
                foreach (var entityType in _dataStructService.GetModel().GetEntityTypes())
                {
                    UpdateAvailableType(entityType);
                }
            }
        }

        /// <summary>
        /// A matching type is added, and when parent types are kept, every ancestor up the
        /// BaseEntityType chain is added too, so the path to a match stays reachable. If C derives
        /// from B, B derives from A, and only C matches, the set becomes {C, B, A}.
        /// </summary>
        private void UpdateAvailableType(EntityType entityType)
        {
            if (_filter(entityType))
            {
                _availableTypes.Add(entityType);
                if (_isAllParentTypesAvailable)
                    for (var type = entityType.BaseEntityType; type != null; type = type.BaseEntityType)
                    {
                        _availableTypes.Add(type);
                    }
            }
        }

        public ModelStructureTreeLoader(EntityTypes entityTypes, bool groupByCategory)
        {
            _entityTypes = entityTypes;
            _groupByCategory = groupByCategory;
        }

        /// <summary>
        /// These four checks test the kind flags given to the constructor, and each decides whether
        /// that kind appears at the root and can supply root types.
        /// </summary>
        private bool UseCatalogs { get { return (_entityTypes & EntityTypes.Catalog) != 0; } }

        private bool UseDictionaries { get { return (_entityTypes & EntityTypes.Dictionary) != 0; } }

        private bool UseSimpleTypes { get { return (_entityTypes & EntityTypes.SimpleTypes) != 0; } }

        private bool UseCustomTypes { get { return (_entityTypes & EntityTypes.CustomEntityTypes) != 0; } }

        #region IChildrenObjectProvider implementation

        /// <summary>
        /// Anything other than an entity type, including a null parent, a kind node or a category
        /// node, reports children without enumerating them. For an entity type, this counts
        /// non-system derived types without the availability check that GetChildrenInternal
        /// applies.
        /// </summary>
        public bool HasChildren(ITreeNode parentNode)
        {
            if (!(parentNode?.LinkedObject is EntityType))
                return true;
            return  GetChildTypes((EntityType)parentNode.LinkedObject).Any();
        }

        public IEnumerable<object> GetChildren(ITreeNode parentNode)
        {
            var result = new List<object>();
            // A null parent node is treated as the root level.
            FillChildren(result, parentNode?.LinkedObject);
            result.Sort(true);
            return result;
        }


        #endregion

        public IEnumerable<ITreeNode> GetChildNodes(ITreeNode parentNode)
        {
            var result = new List<ITreeNode>();
            result.AddRange(GetChildrenInternal(parentNode));
            result.Sort(true);
            return result;
        }

        /// <summary>
        /// The step taken depends on the linked object: null means the root, then a kind node with
        /// or without grouping, then a category node, then an entity type. Any other object gives
        /// an empty list.
        /// </summary>
        private IEnumerable<ITreeNode> GetChildrenInternal(ITreeNode parent)
        {
            var linkedObj = parent?.LinkedObject;
            var result = new List<ITreeNode>();
            if (linkedObj == null)
            {
                if (UseCatalogs)
                {
                    result.Add(new CustomTreeNode(null, new ModelStructureNode(EntityTypes.Catalog), this));
                }
                if (UseDictionaries)
                {
                    result.Add(new CustomTreeNode(null, new ModelStructureNode(EntityTypes.Dictionary), this));
                }
                if (UseSimpleTypes)
                {
                    result.Add(new CustomTreeNode(null, new ModelStructureNode(EntityTypes.SimpleTypes), this));
                }
                if (UseCustomTypes)
                {
                    result.Add(new CustomTreeNode(null, new ModelStructureNode(EntityTypes.CustomEntityTypes), this));
                }
            }
            else if (linkedObj is ModelStructureNode && _groupByCategory)
            {
                var node = (ModelStructureNode) parent.LinkedObject;
                // Gives the distinct category strings of the kind's root types in ascending order,
                // and each category becomes a node that carries the kind.
                var categories = GetRootTypes(node.TypeOfEntityType)
                    .Select(type => type.GetCategory())
                    .Distinct()
                    .OrderBy(s => s);
                result.AddRange(categories.Select(
                    category => new CustomTreeNode(parent, new ModelCategoryNode(category, node.TypeOfEntityType), this)));
            }
            else if (linkedObj is ModelStructureNode && !_groupByCategory)
            {
                var node = (ModelStructureNode)parent.LinkedObject;
                foreach (var type in GetRootTypes(node.TypeOfEntityType))
                {
                    result.Add(new CustomTreeNode(parent, type, this));
                }
            }
            else if (linkedObj is ModelCategoryNode)
            {
                var node = (ModelCategoryNode)parent.LinkedObject;
                // The category node's Caption is its category string, so this keeps only the root
                // types whose category matches it.
                foreach (var type in GetRootTypes(node.TypeOfEntityType).Where(type => type.GetCategory() == node.Caption))
                {
                    result.Add(new CustomTreeNode(parent, type, this));
                }
            }
            else if (linkedObj is EntityType)
            {
                var entityType = (EntityType) linkedObj;
                foreach (var type in GetChildTypes(entityType))
                    if (_availableTypes == null || _availableTypes.Contains(type))
                    {
                        result.Add(new CustomTreeNode(parent, type, this));
                    }
            }

            return result;
        }

        private void FillChildren(IList targetList, object parent)
        {
            // Wraps the parent object in a temporary node with no parent, so object-based callers
            // use the same dispatch as node-based ones.
            foreach (var node in GetChildrenInternal(new CustomTreeNode(null, parent)))
            {
                targetList.Add(node.LinkedObject);
            }
        }

        /// <summary>
        /// Only the first matching kind is used, in this order: catalog, dictionary, simple, custom.
        /// Dictionaries are the types that derive from the model's root dictionary type.
        /// </summary>
        private List<EntityType> GetRootTypes(EntityTypes typeOfTypes)
        {
            IEnumerable<EntityType> allTypes = null;
            if ((typeOfTypes & EntityTypes.Catalog) != 0 && UseCatalogs)
            {
                allTypes = _dataStructService.GetModel().GetBusinessTypes();
            }
            else if ((typeOfTypes & EntityTypes.Dictionary) != 0 && UseDictionaries)
            {
                allTypes = _dataStructService.GetModel().GetBusinessTypes().Where(t => t.GetBaseTypes().Any(b => b.IsModelRootDictionaryType()));
            }
            else if ((typeOfTypes & EntityTypes.SimpleTypes) != 0 && UseSimpleTypes)
            {
                allTypes = _dataStructService.GetModel().GetEntityTypes<ValueEntityType>();
            }
            else if ((typeOfTypes & EntityTypes.CustomEntityTypes) != 0 && UseCustomTypes)
            {
                allTypes = _dataStructService.GetModel().GetEntityTypes<BaseReferenceEntityType>();
            }            
            // A kind that is not enabled on this loader, or no kind at all, gives an empty list.
            if (allTypes == null) return new List<EntityType>();

            // A type is kept when it is not system-only, is available, and is top-level. Top-level
            // means it has no base, its base is system-only, or, with a filter, none of its base
            // types is available. Without a filter, a type with a non-system base is dropped here
            // and appears under that base instead. With a filter, parents not kept, and only B
            // matching where B derives from A, B has no available base and becomes a root.
            allTypes = allTypes
                .Where(t => !t.IsSystemOnly())
                .Where(t => _availableTypes == null || _availableTypes.Contains(t))
                .Where(t => (t.BaseEntityType == null 
                        || t.BaseEntityType.IsSystemOnly() 
                        || _availableTypes != null && !t.GetBaseTypes(true).Any(_availableTypes.Contains)));

            // The query is turned into a list here, so the filters run only once per call.
            return new List<EntityType>(allTypes);
        }

        private IEnumerable<EntityType> GetChildTypes(EntityType parentType)
        {
            // Children that are system-only are excluded, and any remaining child may still be
            // hidden by the availability set in GetChildrenInternal.
            return parentType.GetChildTypes(false).Where(
                entityType =>
                    !entityType.IsSystemOnly()
                );
        }

        /// <summary>
        /// A type is in the tree when it is not system-only and, if a filter exists, is in the
        /// availability set. Its kind and ancestry are not checked.
        /// </summary>
        public bool IsTypeInTree(EntityType type)
        {
            if (type.IsSystemOnly())
                return false;
            if (_availableTypes != null && !_availableTypes.Contains(type))
                return false;

            return true;
        }

        public void Dispose()
        {
            // The set exists only when a filter was given, so a loader built without a filter has
            // nothing to clear.
            _availableTypes?.Clear();
        }
    }
}
