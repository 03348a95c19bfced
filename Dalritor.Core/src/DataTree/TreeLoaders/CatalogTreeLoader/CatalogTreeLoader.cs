/*
 * Builds the catalog tree shown for a user profile. It returns the child nodes of a given node
 * identifier, rebuilds a single node from its identifier, and produces an entity repository for a
 * node's contents. Navigation starts from a CatalogTreeNodeIdentifier: Entity nodes select profile
 * branches by parent entity type, while Catalog and FictiveSubCatalog nodes name one branch
 * through RuleId. For each branch the code yields one of four things: a single catalog node,
 * subtype catalog nodes, grouping levels taken from the branch's fictive sub-catalog hierarchy, or
 * the filtered child entities. Filters come from GetFilter, which combines the branch's child link
 * with one condition per fictive level already in the path, so a node's filter narrows as its path
 * grows. The repository methods repeat the same branch selection and path validation but return a
 * repository over entities instead of nodes.
 */
namespace Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Linq;

    using Common;
    using Common.Comparers;
    using Common.Interfaces;

    using DataStruct;
    using DataStruct.Cache;
    using DataStruct.Converters;
    using DataStruct.CustomModel;
    using DataStruct.EntityCollections;
    using DataStruct.EntityFilter;
    using DataStruct.Helpers;
    using DataStruct.ListViews;
    using DataStruct.Meta;
    using DataStruct.Services;
    using DataStruct.StandardEntities.UserProfiles;

    /// <summary>
    /// The protected virtual data-access methods GetEntities, GetGroups, GetSortValue and
    /// GetGroupValue let subclasses change how rows and group values are fetched without touching
    /// the tree assembly.
    /// </summary>
    public class CatalogTreeLoader : ICatalogTreeLoader
    {
        /// <summary>
        /// Name of the icon looked up in the icon table and used whenever a branch, entity or
        /// fictive level has no usable icon of its own.
        /// </summary>
        private const string DEFAULT_CATALOG_ICON = "CatalogDefault";
        /// <summary>
        /// Caps the number of groups requested for one fictive sub-catalog level. It is assigned to
        /// RetrieveOptions.Top, so only the groups the query returns within that limit become
        /// nodes.
        /// </summary>
        private const int MAX_GROUP_FOR_DISPLAY = 500;

        private readonly IUserProfileManager _userProfileManager;
        /// <summary>
        /// Protected so that subclasses overriding the data-access methods reach the same entity
        /// manager.
        /// </summary>
        protected readonly IEntityManager EntityManager;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IEntityIconTable _entityIconTable;
        private readonly IPropertyHierarchyConverter _propertyHierarchyConverter;

        /// <summary>
        /// Id of the default catalog icon, evaluated through Calculate when a node has no icon of
        /// its own. It is null when the icon table has no icon with that name, so a node's IconId
        /// can end up null.
        /// </summary>
        private readonly CachedFunc<int?> _defaultCatalogIcon;

        public CatalogTreeLoader(
            IUserProfileManager userProfileManager,
            IEntityManager entityManager,
            IDataStructService dataStructService,
            IExpressionParsing expressionParsing,
            IListViewSettingsService listViewSettingsService,
            IEntityIconTable entityIconTable,
            IPropertyHierarchyConverter propertyHierarchyConverter)
        {
            _userProfileManager = userProfileManager;
            EntityManager = entityManager;
            _dataStructService = dataStructService;
            _expressionParsing = expressionParsing;
            _listViewSettingsService = listViewSettingsService;
            _entityIconTable = entityIconTable;
            _propertyHierarchyConverter = propertyHierarchyConverter;
            // Wraps the by-name lookup. If the table has no such icon, the null-conditional Id
            // makes the result null instead of throwing.
            _defaultCatalogIcon = new CachedFunc<int?>(() => entityIconTable.GetIconByName(DEFAULT_CATALOG_ICON)?.Id);
        }

        /// <summary>
        /// Default entity retrieval. GetEntitiesCatalog calls it with options that already carry
        /// the filter, the ordering, the allowed subtypes, and the Name and EntityIcon properties.
        /// </summary>
        protected virtual IEnumerable<IEntity> GetEntities(RetrieveOptions options)
        {
            return EntityManager.GetEntities(options);
        }

        /// <summary>
        /// Turns the grouped data table into string pairs so callers never touch DataRow. Index 0
        /// is the grouping value and index 1 an optional second column. GetFictiveSubCatalogs uses
        /// index 0 as the group key and, for reference-typed groupings, index 1 as the display
        /// name.
        /// </summary>
        protected virtual IEnumerable<string[]> GetGroups(RetrieveOptions options)
        {
            var data = EntityManager.GetDataGroupedByAllSelectedColumns(options);
            // The capacity matches the row count because each row yields exactly one pair.
            var result = new List<string[]>(data.Rows.Count);

            foreach (DataRow row in data.Rows)
            {
                // A row with no columns or a null first column becomes a pair of two nulls. The
                // node is then named with the level's EmptyValue, and for non-reference groupings
                // the null value becomes an IsNull condition in GetFilter.
                if (row.ItemArray.Length == 0 || row.IsNull(0))
                {
                    result.Add(new string[2]);
                }
                else
                {
                    // The second slot starts null and is filled only when a second, non-null
                    // column exists; for example, a row ("42", DBNull) gives {"42", null}.
                    var group = new[] { row[0].ToString(), null };

                    if (row.ItemArray.Length > 1 && !row.IsNull(1))
                    {
                        group[1] = row[1].ToString();
                    }

                    result.Add(group);
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves the profile by id and delegates. An unknown id raises ProfileNotFoundException
        /// rather than returning an empty tree.
        /// </summary>
        public IEnumerable<ICatalogTreeNode> GetRootNodes(IUniqueIdentifier userProfileId)
        {
            var profile = UserProfileHelper.GetProfile(_userProfileManager, userProfileId);

            if (profile == null)
            {
                throw new ProfileNotFoundException($"Профиль с UID={userProfileId} не найден");
            }

            return GetRootNodes(profile);
        }

        /// <summary>
        /// The root is modelled as an Entity node for the profile's ParentEntity, with no branch,
        /// subtype or fictive path, so GetSubNodes treats it like any other entity node. When the
        /// profile has no ParentEntity, both entity fields are null. That sends
        /// GetBranchesForParentType to the root branches and makes GetFilter expect no parent
        /// entity.
        /// </summary>
        public IEnumerable<ICatalogTreeNode> GetRootNodes(IUserProfile userProfile)
        {
            return GetSubNodes(userProfile, new CatalogTreeNodeIdentifier(
                    CatalogTreeNodeType.Entity,
                    userProfile.ParentEntity?.UID,
                    userProfile.ParentEntity?.EntityType.Name,
                    null, null, null, null));
        }

        /// <summary>
        /// Resolves the profile the same way as GetRootNodes; the identifier then decides which
        /// children are produced.
        /// </summary>
        public IEnumerable<ICatalogTreeNode> GetSubNodes(IUniqueIdentifier userProfileId, CatalogTreeNodeIdentifier nodeId)
        {
            var profile = UserProfileHelper.GetProfile(_userProfileManager, userProfileId);

            if (profile == null)
            {
                throw new ProfileNotFoundException($"Профиль с UID={userProfileId} не найден");
            }

            return GetSubNodes(profile, nodeId);
        }

        /// <summary>
        /// Child nodes from several branches are concatenated in branch order. An Entity node may
        /// match many branches, while any other node type names exactly one branch through RuleId.
        /// </summary>
        public IEnumerable<ICatalogTreeNode> GetSubNodes(IUserProfile userProfile, CatalogTreeNodeIdentifier nodeId)
        {
            IEnumerable<IUserProfileBranch> rules;

            if (nodeId.NodeType == CatalogTreeNodeType.Entity)
            {
                rules = GetBranchesForParentType(userProfile, nodeId.EntityTypeName);
            }
            else
            {
                rules = new[] { UserProfileHelper.GetBranch(userProfile, nodeId.RuleId, _userProfileManager) };
            }

            var nodes = new List<ICatalogTreeNode>();
            IEntity entity = null;

            // The parent entity is loaded only when the identifier carries both its id and its
            // type name. It is passed to every branch, and GetFilter requires its UID to equal
            // nodeId.EntityId.
            if (nodeId.EntityId != null && nodeId.EntityTypeName != null)
            {
                var entityType = _dataStructService.GetModel().GetEntityType(nodeId.EntityTypeName);
                entity = EntityManager.GetEntity(nodeId.EntityId, entityType, false);
            }

            foreach (var rule in rules)
            {
                nodes.AddRange(GetNodesForRule(rule, nodeId, entity));
            }

            return nodes;
        }

        /// <summary>
        /// Root branches are used when there is no parent type or when the profile itself is
        /// anchored to a parent entity. Otherwise only non-root branches whose parent link type
        /// fits the given type are kept.
        /// </summary>
        protected virtual IEnumerable<IUserProfileBranch> GetBranchesForParentType(IUserProfile userProfile, string parentEntityTypeName)
        {
            if (parentEntityTypeName == null || userProfile.ParentEntity != null)
            {
                return UserProfileHelper.GetRootBranches(userProfile, _userProfileManager);
            }

            var model = _dataStructService.GetModel();
            var parentEntityType = model.GetEntityType(parentEntityTypeName);

            return UserProfileHelper.GetBranches(userProfile, _userProfileManager)
                .Where(branch => FilterBranchesByParentType(parentEntityType, branch));
        }

        /// <summary>
        /// Root branches and branches without a parent link type never hang under an entity. With
        /// ShowParentChildCatalog set, a branch linked to a base type also applies to entities of
        /// derived types; otherwise the types must be equal. For example, a branch linked to
        /// Document applies to an Invoice type deriving from Document only when the flag is true.
        /// </summary>
        private bool FilterBranchesByParentType(EntityType entityType, IUserProfileBranch branch)
        {
            var model = _dataStructService.GetModel();

            if (UserProfileHelper.IsRootBranch(branch) || UserProfileHelper.GetParentLinkEntityType(branch, model) == null)
            {
                return false;
            }

            if (branch.ShowParentChildCatalog == true)
            {
                return entityType.SelfOrInheritsFrom(UserProfileHelper.GetParentLinkEntityType(branch, model));
            }

            return Equals(
                entityType,
                UserProfileHelper.GetParentLinkEntityType(branch, model));
        }

        /// <summary>
        /// Возвращает ноды каталога для данной ветви.
        /// Entity-нода -> ноды подкаталога или подтипы или ноды фиктивного подкаталога или ноды сущностей
        ///                ЛИБО ее каталг
        /// Catalog-нода -> ноды подкаталога или подтипы или ноды фиктивного подкаталога или ноды сущностей
        /// FictiveSubCatalog-нода -> ноды фиктивного подкаталога (и, возможно, лежащие ниже такие же фиктивные подкаталога) или ноды сущностей
        /// </summary>
        private IEnumerable<CatalogTreeNode> GetNodesForRule(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            // HideCatalogBetweenEntities controls whether an intermediate Catalog node sits
            // between an entity and its children. When the catalog is hidden, this method never
            // produces a Catalog identifier for that branch, so receiving one raises
            // CatalogTreeLoaderException.
            switch (nodeId.NodeType)
            {
                case CatalogTreeNodeType.Entity:

                    return rule.HideCatalogBetweenEntities == true
                        ? GetEntitiesOrFictiveSubCatalogsOrSubtypes(rule, nodeId, parentEntity)
                        : GetCatalog(rule, nodeId, parentEntity);

                case CatalogTreeNodeType.Catalog:

                    return rule.HideCatalogBetweenEntities == true
                        ? throw new CatalogTreeLoaderException(
                            $"Некорректный идентификатор каталога: такой каталог не отображается (ветвь каталога {rule.GetUID()})")
                        : GetEntitiesOrFictiveSubCatalogsOrSubtypes(rule, nodeId, parentEntity);

                case CatalogTreeNodeType.FictiveSubCatalog:

                    return GetEntitiesOrFictiveSubCatalogs(rule, nodeId, parentEntity);

                default:

                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns exactly one Catalog node. Its identifier keeps the parent entity, adds the
        /// branch UID and clears subtype and fictive path, so expanding it later starts the branch
        /// from its top level.
        /// </summary>
        private IEnumerable<CatalogTreeNode> GetCatalog(IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            var catalog = new CatalogTreeNodeIdentifier(
                CatalogTreeNodeType.Catalog, nodeId.EntityId, nodeId.EntityTypeName, rule.GetUID(), null, null, null);

            // The filter is built for the new catalog identifier, so it holds only the branch's
            // child link condition and no fictive levels.
            var catalogFilter = GetFilter(rule, catalog, parentEntity);

            return new[]
                   {
                       new CatalogTreeNode
                       {
                           Id = catalog,
                           Name = rule.BranchName,
                           NodeType = CatalogTreeNodeType.Catalog,
                           CatalogEntityType = UserProfileHelper.GetChildLinkEntityType(rule, _dataStructService.GetModel()),
                           CatalogFilter = catalogFilter,
                           Entity = parentEntity,
                           IconId = rule.Icon?.Id ?? _defaultCatalogIcon.Calculate(),
                           HasChildren = null,
                           UserProfile = rule.Profile,
                           UserProfileBranch = rule
                       }
                   };
        }

        private IEnumerable<CatalogTreeNode> GetEntitiesOrFictiveSubCatalogsOrSubtypes(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            // Subtype catalogs are added only when ShowChildChildCatalog is true. Otherwise the
            // contents go straight to fictive levels or entities.
            if (rule.ShowChildChildCatalog != true)
            {
                return GetEntitiesOrFictiveSubCatalogs(rule, nodeId, parentEntity);
            }

            var nodes = new List<CatalogTreeNode>();

            // Subtype catalog nodes are listed before the fictive levels or entities of the
            // current subtype.
            nodes.AddRange(GetSubTypes(rule, nodeId, parentEntity));
            nodes.AddRange(GetEntitiesOrFictiveSubCatalogs(rule, nodeId, parentEntity));

            return nodes;
        }

        /// <summary>
        /// Produces one Catalog node per direct browsable subtype of the current subtype. The
        /// current subtype is nodeId.EntitySubTypeName when set and the branch's TypeChild
        /// otherwise. Each node's identifier records the subtype name, so expanding it narrows to
        /// that subtype and may repeat this step one level deeper.
        /// </summary>
        private IEnumerable<CatalogTreeNode> GetSubTypes(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            var model = _dataStructService.GetModel();

            // A branch without a child link type cannot list subtypes, so it fails with
            // CatalogTreeLoaderException.
            if (UserProfileHelper.GetChildLinkEntityType(rule, model) == null)
            {
                throw new CatalogTreeLoaderException($"У ветви каталога {rule.GetUID()} не означен бизнес-тип детей");
            }

            var nodes = new List<CatalogTreeNode>();
            var parentEntityTypeName = nodeId.EntitySubTypeName ?? rule.TypeChild;
            var parentEntityType = model.GetEntityType(parentEntityTypeName);

            // Candidate subtypes are restricted to the branch's possible child types;
            // GetDirectBrowsableSubtypes skips types that are not shown.
            var directBrowsableSubtypes = GetDirectBrowsableSubtypes(
                parentEntityType, UserProfileHelper.GetPossibleChildTypes(rule, model).ToArray());

            foreach (var subtype in directBrowsableSubtypes)
            {
                var catalog = new CatalogTreeNodeIdentifier(
                    CatalogTreeNodeType.Catalog, nodeId.EntityId, nodeId.EntityTypeName, rule.GetUID(), subtype.Name, null, null);

                var catalogFilter = GetFilter(rule, catalog, parentEntity);

                var node = new CatalogTreeNode
                               {
                                   Id = catalog,
                                   Name = UIMetaProperty.GetDisplayName(subtype),
                                   NodeType = CatalogTreeNodeType.Catalog,
                                   CatalogEntityType = subtype,
                                   CatalogFilter = catalogFilter,
                                   Entity = parentEntity,
                                   IconId = rule.Icon?.Id ?? _defaultCatalogIcon.Calculate(),
                                   HasChildren = null,
                                   UserProfile = rule.Profile,
                                   UserProfileBranch = rule
                               };

                nodes.Add(node);
            }

            return nodes;
        }

        /// <summary>
        /// Получить все непосредственные потомки данного типа, отображаемые в каталоге, и которые входят в набор нужных типов
        /// Если какой-либо непосредственный потомок не отображается (Browsable=false), вместо него будут взяты его потомки
        /// </summary>
        private IEnumerable<EntityType> GetDirectBrowsableSubtypes(EntityType entityType, EntityType[] possibleChildTypes)
        {
            var directBrowsableSubtypes = new List<EntityType>();

            // The recursion descends through any child type that is not browsable or not among the
            // possible types, and it stops at types with no child types. Example: A has children B
            // (browsable, possible) and C (not browsable), and C has children D and E (both
            // browsable and possible); the result is B, D, E. A browsable child that is not
            // possible is also replaced by its own children.
            foreach (var childType in entityType.GetChildTypes(false))
            {
                if (childType.GetBrowsable() && possibleChildTypes.Contains(childType))
                {
                    directBrowsableSubtypes.Add(childType);
                }
                else
                {
                    directBrowsableSubtypes.AddRange(GetDirectBrowsableSubtypes(childType, possibleChildTypes));
                }
            }

            return directBrowsableSubtypes;
        }

        /// <summary>
        /// Walks the branch's fictive sub-catalog hierarchy against the path in the identifier. The
        /// path must be a prefix of the hierarchy with matching property names. The first hierarchy
        /// level not yet in the path is listed as groups, and when the path covers every level the
        /// filtered entities are listed. Example: with hierarchy [Status, Region], path [Status=x]
        /// gives the Region groups inside Status x, path [Status=x, Region=y] gives entities, and a
        /// three-level path throws.
        /// </summary>
        private IEnumerable<CatalogTreeNode> GetEntitiesOrFictiveSubCatalogs(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            var model = _dataStructService.GetModel();

            // The hierarchy string is parsed against the branch's child link type. When it parses
            // to no levels, an empty path skips the loop and goes straight to GetEntitiesCatalog.
            var fictiveCatalogs = _propertyHierarchyConverter.FromString(UserProfileHelper.GetChildLinkEntityType(rule, model), rule.FictiveSubCatalog);

            if (fictiveCatalogs.Count < nodeId.FictiveCatalogPath.Count)
            {
                throw new CatalogTreeLoaderException(
                    $"Некорректный идентификатор фиктивного подкаталога: набор свойств не соответствует фиктивному подкаталогу (ветвь каталога {rule.GetUID()})");
            }

            for (var i = 0; i < fictiveCatalogs.Count; i++)
            {
                if (i >= nodeId.FictiveCatalogPath.Count)
                {
                    return GetFictiveSubCatalogs(rule, nodeId, fictiveCatalogs[i], parentEntity);
                }

                if (fictiveCatalogs[i].PropertyName != nodeId.FictiveCatalogPath[i].PropertyName)
                {
                    throw new CatalogTreeLoaderException(
                        $"Некорректный идентификатор фиктивного подкаталога: набор свойств не соответствует фиктивному подкаталогу (ветвь каталога {rule.GetUID()})");
                }
            }

            return GetEntitiesCatalog(rule, nodeId, parentEntity);
        }

        /// <summary>
        /// Lists the distinct values of one fictive level as FictiveSubCatalog nodes. Entities
        /// matching the current node's filter are grouped by the level's property, and each group
        /// gets an identifier that extends the path with its value. Nodes are optionally sorted by
        /// a per-group sort key kept beside each node in a tuple.
        /// </summary>
        private IEnumerable<CatalogTreeNode> GetFictiveSubCatalogs(
            IUserProfileBranch rule,
            CatalogTreeNodeIdentifier nodeId,
            PropertyHierarchyData fictiveCatalog,
            IEntity parentEntity)
        {
            var subCatalogs = new List<Tuple<object, CatalogTreeNode>>();

            // The filter uses the incoming identifier, so groups are computed only among entities
            // already narrowed by earlier fictive levels.
            var filter = GetFilter(rule, nodeId, parentEntity);
            var model = _dataStructService.GetModel();
            var entityType = UserProfileHelper.GetChildLinkEntityType(rule, model);

            if (entityType == null)
            {
                throw new CatalogTreeLoaderException($"У ветви каталога {rule.GetUID()} не означен бизнес-тип детей");
            }

            var options = new RetrieveOptions(entityType)
                              {
                                  Filter = filter,
                                  PossibleChildTypes = UserProfileHelper.GetPossibleChildTypes(rule, model)
                              };

            // The grouping property is added as a property to load. When a sort property name is
            // set, that property is loaded nested under the grouping property's type.
            var fictiveCatalogProperty = options.AddPropertyToLoad(
                new CombinedEntityPropertyInfo(entityType, fictiveCatalog.PropertyName), true);

            // propertyType is the type of the grouping property; its IsReferenceType decides
            // whether group values are entity ids or plain strings.
            var propertyType = MetaPropertyHelper.GetPropertyType(entityType.GetProperty(fictiveCatalog.PropertyName));

            if (fictiveCatalog.Sort != PropertyHierarchyData.SortType.None
                && !string.IsNullOrWhiteSpace(fictiveCatalog.SortPropertyName))
            {
                fictiveCatalogProperty.AddPropertyToLoad(
                    new CombinedEntityPropertyInfo(propertyType, fictiveCatalog.SortPropertyName), false);
            }

            var isGroupedByReferenceType = propertyType.IsReferenceType;

            // Limits the grouped query to MAX_GROUP_FOR_DISPLAY groups.
            options.Top = MAX_GROUP_FOR_DISPLAY;

            foreach (var group in GetGroups(options))
            {
                var value = GetGroupValue(isGroupedByReferenceType, group);
                // Reference groupings show the second column, and plain groupings show the value
                // itself. A null in the chosen slot becomes the level's EmptyValue text.
                var name = group[isGroupedByReferenceType ? 1 : 0] ?? fictiveCatalog.EmptyValue;
                // The child path is the current path plus this level with its group value. The
                // rule UID and subtype carry over, so GetFilter on the child adds an equality or
                // IsNull condition for this value.
                var fictiveCatalogPath = nodeId.FictiveCatalogPath
                                        .Append(new FictiveCatalogLevelData(fictiveCatalog.PropertyName, value));
                var nodeIdFictive = new CatalogTreeNodeIdentifier(
                    CatalogTreeNodeType.FictiveSubCatalog, nodeId.EntityId, nodeId.EntityTypeName, rule.GetUID(),
                    nodeId.EntitySubTypeName, fictiveCatalogPath, null);

                var fictiveCatalogFilter = GetFilter(rule, nodeIdFictive, parentEntity);

                // Every group node lists the same entity type: the current subtype, or the
                // branch's TypeChild when no subtype is set.
                var subCatalogEntitySubtypeName = nodeId.EntitySubTypeName ?? rule.TypeChild;
                var subCatalogEntityType = model.GetEntityType(subCatalogEntitySubtypeName);

                // The sort key is stored as Item1 so the comparer can order the nodes without
                // reading them.
                var sortProperty = GetSortValue(fictiveCatalog, isGroupedByReferenceType, value);

                subCatalogs.Add(
                    new Tuple<object, CatalogTreeNode>(
                        sortProperty,
                        new CatalogTreeNode
                            {
                                Id = nodeIdFictive,
                                Name = name,
                                NodeType = CatalogTreeNodeType.FictiveSubCatalog,
                                CatalogEntityType = subCatalogEntityType,
                                CatalogFilter = fictiveCatalogFilter,
                                Entity = parentEntity,
                                IconId = GetFictiveCatalogIconId(fictiveCatalog),
                                HasChildren = null,
                                UserProfile = rule.Profile,
                                UserProfileBranch = rule
                            }));
            }

            // With SortType None the groups keep the order GetGroups returned. Any value other
            // than None, Ascending or Descending throws.
            switch (fictiveCatalog.Sort)
            {
                case PropertyHierarchyData.SortType.None:
                    break;
                case PropertyHierarchyData.SortType.Ascending:
                case PropertyHierarchyData.SortType.Descending:

                    subCatalogs.Sort(new CatalogComparer(fictiveCatalog.Sort));

                    break;
                default:

                    throw new ArgumentOutOfRangeException();
            }

            return subCatalogs.Select(tuple => tuple.Item2);
        }

        /// <summary>
        /// Chooses the key used by CatalogComparer. The referenced entity is loaded and its sort
        /// property read only when four conditions hold: sorting is on, a sort property is named,
        /// the grouping is by reference, and the value is not null. Otherwise the group value
        /// itself is the key, so plain-valued groups sort by their string. When the conditions
        /// hold, one entity is loaded per group.
        /// </summary>
        protected virtual object GetSortValue(PropertyHierarchyData fictiveCatalog, bool isGroupedByRefferenceType, object value)
        {
            return fictiveCatalog.Sort != PropertyHierarchyData.SortType.None
                   && !string.IsNullOrWhiteSpace(fictiveCatalog.SortPropertyName)
                   && isGroupedByRefferenceType
                   && value != null
                ? EntityManager.GetEntity((UniqueIdentifierGuid)value)[fictiveCatalog.SortPropertyName]
                : value;
        }

        /// <summary>
        /// Reference groupings parse the first column into a UniqueIdentifierGuid, so the value
        /// serves both as a filter value and as an entity id. Other groupings keep the raw string.
        /// </summary>
        protected virtual object GetGroupValue(bool isGroupedByRefferenceType, string[] group)
        {
            return isGroupedByRefferenceType
                ? UniqueIdentifierGuid.FromString(group[0])
                : (object)group[0];
        }

        /// <summary>
        /// Lists the branch's child entities as Entity nodes. They are filtered by the branch link
        /// and every fictive level in the path, and ordered by the branch's default list view
        /// sorting. Returns an empty list when ShowObjectsInTree is false.
        /// </summary>
        private IEnumerable<CatalogTreeNode> GetEntitiesCatalog(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            var result = new List<CatalogTreeNode>();

            if (!rule.ShowObjectsInTree)
            {
                return result;
            }

            var filter = GetFilter(rule, nodeId, parentEntity);
            var model = _dataStructService.GetModel();
            var entityType = UserProfileHelper.GetChildLinkEntityType(rule, model);

            if (entityType == null)
            {
                throw new CatalogTreeLoaderException($"У ветви каталога {rule.GetUID()} не означен бизнес-тип детей");
            }

            var listViewSettings = UserProfileHelper.GetDefaultListView(rule, model, _listViewSettingsService);
            var sortRules = GetSortOrder(listViewSettings).ToList();
            // When subtype catalogs are shown, entities are restricted to exactly the current
            // subtype, because deeper subtypes get their own catalog nodes. Otherwise all the
            // branch's possible child types are included.
            var parentEntitySubtypeName = nodeId.EntitySubTypeName ?? rule.TypeChild;
            var parentEntityType = model.GetEntityType(parentEntitySubtypeName);

            var options = new RetrieveOptions(entityType)
                              {
                                  Filter = filter,
                                  PossibleChildTypes = rule.ShowChildChildCatalog == true
                                                           ? new[] { parentEntityType }
                                                           : UserProfileHelper.GetPossibleChildTypes(rule, model),
                                  OrderBy = sortRules.Select(sortRule => new OrderByProperty(sortRule.Item1, sortRule.Item2)),
                              };

            // Calculated list view columns whose id equals the name of a sort rule's property are
            // registered as additional calculated values, keyed by that id, alongside the OrderBy
            // that refers to them.
            if (sortRules.Any() && listViewSettings?.View != null)
            {
                var calculateProperties = listViewSettings.View.Properties
                                                            .Where(it => it.IsCalculated && sortRules.Any(sr => sr.Item1.Name == it.Id));

                foreach (var property in calculateProperties)
                {
                    options.AdditionalCalculatedValuesDefinition.Add(property.Id, property.CalcExpression);
                }
            }

            // EntityIcon is loaded because each node below reads entity["EntityIcon"]; Name is
            // requested alongside it.
            options.AddPropertyToLoad(new CombinedEntityPropertyInfo(entityType, "Name"));
            options.AddPropertyToLoad(new CombinedEntityPropertyInfo(entityType, "EntityIcon"));

            foreach (var entity in GetEntities(options))
            {
                // Entity node identifiers carry no RuleId but keep the producing branch in
                // ParentRuleId, which GetNodeForIdentifier uses to find the branch again.
                var catalogTreeNodeIdentifier = new CatalogTreeNodeIdentifier(
                    CatalogTreeNodeType.Entity, entity.UID, entity.EntityType.Name, null, null, null, rule.GetUID());

                var entityIcon = (IEntityIcon)entity["EntityIcon"];

                result.Add(
                    new CatalogTreeNode
                        {
                            Id = catalogTreeNodeIdentifier,
                            Name = entity.GetPresentationString(),
                            NodeType = CatalogTreeNodeType.Entity,
                            CatalogEntityType = null,
                            CatalogFilter = null,
                            Entity = entity,
                            IconId = entityIcon?.Id ?? _defaultCatalogIcon.Calculate(),
                            HasChildren = null,
                            UserProfile = rule.Profile,
                            UserProfileBranch = rule
                        });
            }

            return result;
        }

        /// <summary>
        /// Builds the filter for a node's contents and checks that the arguments agree with the
        /// identifier. A set RuleId must equal the branch UID, and the parent entity must be
        /// present exactly when EntityId is set and must share its UID. Any mismatch throws
        /// ArgumentException.
        /// </summary>
        private Expression GetFilter(IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            if (nodeId.RuleId != null && !rule.GetUID().Equals(nodeId.RuleId))
            {
                throw new ArgumentException("Ветка каталога не соответствует идентификатору узла дерева", nameof(rule));
            }

            var filters = new List<Expression>();

            if (parentEntity != null)
            {
                if (!parentEntity.UID.Equals(nodeId.EntityId))
                {
                    throw new ArgumentException("Энтити не соответствует идентификатору узла дерева", nameof(parentEntity));
                }
            }
            else if (nodeId.EntityId != null)
            {
                throw new ArgumentException("Энтити не соответствует идентификатору узла дерева", nameof(parentEntity));
            }

            // The branch's child link filter comes first. It is built against the parent entity,
            // which is null when the identifier has no EntityId.
            filters.Add(UserProfileHelper.GetChildLinkFilter(rule, _dataStructService.GetModel(), _expressionParsing, parentEntity));

            // Each fictive level adds Property == value, or Property IS NULL for the empty group,
            // and all conditions are ANDed. Example: path [Status="Open", Region=null] yields
            // childLink AND Status == "Open" AND Region IS NULL.
            foreach (var fictiveCatalogLevelData in nodeId.FictiveCatalogPath)
            {
                if (fictiveCatalogLevelData.Value != null)
                {
                    filters.Add(
                        Expression.Equal(Expression.EntityProperty(fictiveCatalogLevelData.PropertyName), fictiveCatalogLevelData.Value));
                }
                else
                {
                    filters.Add(
                        Expression.IsNull(Expression.EntityProperty(fictiveCatalogLevelData.PropertyName)));
                }
            }

            return Expression.And(filters.ToArray());
        }

        /// <summary>
        /// Loads the profile entity through the model type named UserProfile, casts it to
        /// UserProfile and delegates.
        /// </summary>
        public IEntitiesRepository<IEntity> GetCatalogEntitiesRepository(CatalogTreeNodeIdentifier nodeId, IUniqueIdentifier profileId)
        {
            var profileEntityType = _dataStructService.GetModel().GetEntityType(nameof(UserProfile));
            var profile = (UserProfile)EntityManager.GetEntity(profileId, profileEntityType);

            return GetCatalogEntitiesRepository(profile, nodeId);
        }

        /// <summary>
        /// Returns a repository over the entities shown under a node, using the same branch
        /// selection as GetSubNodes. Branches are tried in order and the first non-null repository
        /// is returned; null is returned when no branch yields one. Unlike GetSubNodes, the parent
        /// entity is loaded through the two-argument GetEntity overload.
        /// </summary>
        public IEntitiesRepository<IEntity> GetCatalogEntitiesRepository(IUserProfile userProfile, CatalogTreeNodeIdentifier nodeId)
        {
            IEnumerable<IUserProfileBranch> rules;

            if (nodeId.NodeType == CatalogTreeNodeType.Entity)
            {
                rules = GetBranchesForParentType(userProfile, nodeId.EntityTypeName);
            }
            else
            {
                rules = new[] { UserProfileHelper.GetBranch(userProfile, nodeId.RuleId, _userProfileManager) };
            }

            IEntity entity = null;

            if (nodeId.EntityId != null && nodeId.EntityTypeName != null)
            {
                var entityType = _dataStructService.GetModel().GetEntityType(nodeId.EntityTypeName);
                entity = EntityManager.GetEntity(nodeId.EntityId, entityType);
            }

            foreach (var rule in rules)
            {
                var repository = GetRepositoryForRule(rule, nodeId, entity);
                if (repository != null)
                {
                    return repository;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors GetNodesForRule, except that every case ends in a repository over entities. A
        /// hidden catalog still rejects Catalog identifiers.
        /// </summary>
        private IEntitiesRepository<IEntity> GetRepositoryForRule(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            switch (nodeId.NodeType)
            {
                case CatalogTreeNodeType.Entity:

                    return rule.HideCatalogBetweenEntities == true
                        ? GetRepositoryForEntitiesOrFictiveSubCatalogsOrSubtypes(rule, nodeId, parentEntity)
                        : GetRepositoryForCatalog(rule, nodeId, parentEntity);

                case CatalogTreeNodeType.Catalog:

                    return rule.HideCatalogBetweenEntities == true
                        ? throw new CatalogTreeLoaderException(
                            $"Некорректный идентификатор каталога: такой каталог не отображается (ветвь каталога {rule.GetUID()})")
                        : GetRepositoryForEntitiesOrFictiveSubCatalogsOrSubtypes(rule, nodeId, parentEntity);

                case CatalogTreeNodeType.FictiveSubCatalog:

                    return GetRepositoryForEntitiesOrFictiveSubCatalogs(rule, nodeId, parentEntity);

                default:

                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Forwards unchanged; subtype narrowing comes from nodeId.EntitySubTypeName inside
        /// GetRepositoryForEntitiesCatalog.
        /// </summary>
        private IEntitiesRepository<IEntity> GetRepositoryForEntitiesOrFictiveSubCatalogsOrSubtypes(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            return GetRepositoryForEntitiesOrFictiveSubCatalogs(rule, nodeId, parentEntity);
        }

        /// <summary>
        /// Validates the fictive path the same way GetEntitiesOrFictiveSubCatalogs does, but a
        /// partial path does not produce groups. The repository covers the entities matching the
        /// levels already chosen. Example: with hierarchy [Status, Region], path [Status=x] gives
        /// all entities with Status x, across every Region.
        /// </summary>
        private IEntitiesRepository<IEntity> GetRepositoryForEntitiesOrFictiveSubCatalogs(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            var model = _dataStructService.GetModel();

            var fictiveCatalogs = _propertyHierarchyConverter.FromString(UserProfileHelper.GetChildLinkEntityType(rule, model), rule.FictiveSubCatalog);

            if (fictiveCatalogs.Count < nodeId.FictiveCatalogPath.Count)
            {
                throw new CatalogTreeLoaderException(
                    $"Некорректный идентификатор фиктивного подкаталога: набор свойств не соответствует фиктивному подкаталогу (ветвь каталога {rule.GetUID()})");
            }

            for (var i = 0; i < fictiveCatalogs.Count; i++)
            {
                if (i >= nodeId.FictiveCatalogPath.Count)
                {
                    break;
                }

                if (fictiveCatalogs[i].PropertyName != nodeId.FictiveCatalogPath[i].PropertyName)
                {
                    throw new CatalogTreeLoaderException(
                        $"Некорректный идентификатор фиктивного подкаталога: набор свойств не соответствует фиктивному подкаталогу (ветвь каталога {rule.GetUID()})");
                }
            }

            return GetRepositoryForEntitiesCatalog(rule, nodeId, parentEntity);
        }

        /// <summary>
        /// Builds a DbEntitiesRepository over the node's filtered entities. It uses the default
        /// list view's sorting, properties to load and settings, with MaxRowNumber as the row
        /// limit. The collection item type is the current subtype, and the parent entity is passed
        /// as the container.
        /// </summary>
        private IEntitiesRepository<IEntity> GetRepositoryForEntitiesCatalog(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            var filter = GetFilter(rule, nodeId, parentEntity);
            var model = _dataStructService.GetModel();
            var entityType = UserProfileHelper.GetChildLinkEntityType(rule, model);

            if (entityType == null)
            {
                throw new CatalogTreeLoaderException($"У ветви каталога {rule.GetUID()} не означен бизнес-тип детей");
            }

            var parentEntitySubtypeName = nodeId.EntitySubTypeName ?? rule.TypeChild;
            var parentEntityType = model.GetEntityType(parentEntitySubtypeName);
            var listViewSettings = UserProfileHelper.GetDefaultListView(rule, model, _listViewSettingsService);
            var sortRules = GetSortOrder(listViewSettings).ToList();

            var options = new DbEntitiesRepositorySettings()
                              {
                                  CollectionItemEntityType = parentEntityType,
                                  Filter = filter,
                                  Container = parentEntity,
                                  PossibleChildTypes = rule.ShowChildChildCatalog == true
                                                           ? new[] { parentEntityType }
                                                           : UserProfileHelper.GetPossibleChildTypes(rule, model),
                                  DefaultSort = sortRules.Select(sortRule => new OrderByProperty(sortRule.Item1, sortRule.Item2)).ToList(),
                                  PropertiesToLoad = DbEntitiesRepositorySettings.CreatePropertiesToLoad(listViewSettings, true),
                                  ListViewSettings = listViewSettings,
                                  Top = listViewSettings?.View?.MaxRowNumber
                              };

            return new DbEntitiesRepository<IEntity>(options, EntityManager);
        }

        /// <summary>
        /// Forwards unchanged, so a visible and a hidden catalog give the same repository for the
        /// same identifier.
        /// </summary>
        private IEntitiesRepository<IEntity> GetRepositoryForCatalog(
            IUserProfileBranch rule, CatalogTreeNodeIdentifier nodeId, IEntity parentEntity)
        {
            return GetRepositoryForEntitiesOrFictiveSubCatalogsOrSubtypes(rule, nodeId, parentEntity);
        }

        /// <summary>
        /// Rebuilds one node from its identifier alone, without a profile, loading the branch
        /// directly as a UserProfileBranch entity. The node is named after the entity, the branch
        /// or the group value, depending on its type.
        /// </summary>
        public ICatalogTreeNode GetNodeForIdentifier(CatalogTreeNodeIdentifier nodeId)
        {
            var model = _dataStructService.GetModel();

            switch (nodeId.NodeType)
            {
                case CatalogTreeNodeType.Entity:

                    var entity = EntityManager.GetEntity(
                        nodeId.EntityId, model.GetEntityType(nodeId.EntityTypeName));

                    // Entity nodes find their branch through ParentRuleId, which
                    // GetEntitiesCatalog set when it created the identifier.
                    var parentRule = EntityManager.GetEntity<UserProfileBranch>(nodeId.ParentRuleId);

                    var entityIcon = (IEntityIcon)entity["EntityIcon"];

                    return new CatalogTreeNode
                               {
                                   Id = nodeId,
                                   Name = entity.GetPresentationString(),
                                   NodeType = CatalogTreeNodeType.Entity,
                                   CatalogEntityType = null,
                                   CatalogFilter = null,
                                   Entity = entity,
                                   IconId = entityIcon?.Id ?? _defaultCatalogIcon.Calculate(),
                                   HasChildren = null,
                                   UserProfile = parentRule.Profile,
                                   UserProfileBranch = parentRule
                               };

                case CatalogTreeNodeType.Catalog:

                    var branch = EntityManager.GetEntity<UserProfileBranch>(nodeId.RuleId);

                    // Root branches get no parent entity, so the identifier's entity fields are
                    // not loaded for them.
                    var catalogParentEntity = branch.IsRoot == true
                                           ? null
                                           : EntityManager.GetEntity(
                                               nodeId.EntityId, model.GetEntityType(nodeId.EntityTypeName));

                    var catalogFilter = GetFilter(branch, nodeId, catalogParentEntity);

                    return new CatalogTreeNode
                               {
                                   Id = nodeId,
                                   Name = branch.BranchName,
                                   NodeType = CatalogTreeNodeType.Catalog,
                                   CatalogEntityType = UserProfileHelper.GetChildLinkEntityType(branch, model),
                                   CatalogFilter = catalogFilter,
                                   Entity = catalogParentEntity,
                                   IconId = branch.Icon?.Id ?? _defaultCatalogIcon.Calculate(),
                                   HasChildren = null,
                                   UserProfile = branch.Profile,
                                   UserProfileBranch = branch
                               };

                case CatalogTreeNodeType.FictiveSubCatalog:

                    var fictiveCatalogBranch = EntityManager.GetEntity<UserProfileBranch>(nodeId.RuleId);

                    var fictiveCatalogParentEntity = fictiveCatalogBranch.IsRoot == true
                                                  ? null
                                                  : EntityManager.GetEntity(
                                                                     nodeId.EntityId,
                                                                     model.GetEntityType(nodeId.EntityTypeName));

                    // The level this node represents is the last one in its path, so index Count -
                    // 1 selects its hierarchy data. Example: path [Status=x, Region=y] selects the
                    // Region level.
                    var fictiveCatalog = _propertyHierarchyConverter.FromString(UserProfileHelper.GetChildLinkEntityType(fictiveCatalogBranch, model), fictiveCatalogBranch.FictiveSubCatalog)[nodeId.FictiveCatalogPath.Count
                                                                                                                                               - 1];

                    var fictiveCatalogFilter = GetFilter(fictiveCatalogBranch, nodeId, fictiveCatalogParentEntity);

                    var fictiveCatalogEntitySubtypeName = nodeId.EntitySubTypeName ?? fictiveCatalogBranch.TypeChild;
                    var fictiveCatalogEntityType = model.GetEntityType(fictiveCatalogEntitySubtypeName);

                    var value = nodeId.FictiveCatalogPath[nodeId.FictiveCatalogPath.Count - 1].Value;

                    // The display name depends on the stored value. A null shows EmptyValue, and a
                    // UniqueIdentifierGuid loads the referenced entity of the grouping property's
                    // type and uses its ToString. Any other value uses its own ToString.
                    var valueName = value == null
                          ? fictiveCatalog.EmptyValue
                          : value is UniqueIdentifierGuid uid
                              ? EntityManager.GetEntity(uid,
                                                  MetaPropertyHelper.GetPropertyType(
                                                      UserProfileHelper.GetChildLinkEntityType(fictiveCatalogBranch, model)
                                                          .GetProperty(fictiveCatalog.PropertyName)))
                                                  .ToString()
                              : value.ToString();

                    return new CatalogTreeNode
                               {
                                   Id = nodeId,
                                   Name = valueName,
                                   NodeType = CatalogTreeNodeType.FictiveSubCatalog,
                                   CatalogEntityType = fictiveCatalogEntityType,
                                   CatalogFilter = fictiveCatalogFilter,
                                   Entity = fictiveCatalogParentEntity,
                                   IconId = GetFictiveCatalogIconId(fictiveCatalog),
                                   HasChildren = null,
                                   UserProfile = fictiveCatalogBranch.Profile,
                                   UserProfileBranch = fictiveCatalogBranch
                               };

                default:

                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Resolves the sort rules for a list view. With no settings there are none. With a
        /// predefined viewer, the entity type's standard sort rules are mapped by path. Otherwise
        /// the view's own sorting is used, or none when the view or its sorting is null.
        /// </summary>
        public IEnumerable<Tuple<CombinedEntityPropertyInfo, SortDirection>> GetSortOrder(ListViewSettings listViewSettings = null)
        {
            if (listViewSettings == null)
            {
                return Enumerable.Empty<Tuple<CombinedEntityPropertyInfo, SortDirection>>();
            }

            var entityType = listViewSettings.EntityType;

            if (listViewSettings.PredefinedViewer != null)
            {
                return EntitySortUtils.GetSortRules(entityType)
                    .Select(t => new Tuple<CombinedEntityPropertyInfo, SortDirection>(new CombinedEntityPropertyInfo(entityType, t.Key.Path), t.Value));
            }

            return listViewSettings.View?.GetSorting() ?? Enumerable.Empty<Tuple<CombinedEntityPropertyInfo, SortDirection>>();
        }

        /// <summary>
        /// Orders (sort key, node) pairs by key, and _sign flips the result for Descending. Null
        /// keys come first in ascending order and last in descending order.
        /// </summary>
        private class CatalogComparer : IComparer<Tuple<object, CatalogTreeNode>>
        {
            private readonly int _sign;
            private readonly IComparer _comparer = new Common.Comparers.Comparer(CultureInfo.CurrentCulture);

            public CatalogComparer(PropertyHierarchyData.SortType sortType)
            {
                _sign = sortType == PropertyHierarchyData.SortType.Ascending ? 1 : -1;
            }

            public int Compare(Tuple<object, CatalogTreeNode> x, Tuple<object, CatalogTreeNode> y)
            {
                if (x.Item1 == null && y.Item1 == null)
                {
                    return 0;
                }

                // Example: ascending, with x's key null and y's key "A", returns -1 * 1 = -1, so x
                // comes first; descending gives 1, so x comes last.
                if (x.Item1 == null)
                {
                    return -1 * _sign;
                }

                if (y.Item1 == null)
                {
                    return _sign;
                }

                // Non-null keys go through Common.Comparers.Comparer with the current culture, so
                // string order can differ between cultures.
                return _comparer.Compare(x.Item1, y.Item1) * _sign;
            }
        }

        /// <summary>
        /// Uses the level's configured icon only if it is set and the icon table finds it.
        /// Otherwise it falls back to the default catalog icon, which may be null.
        /// </summary>
        protected internal int? GetFictiveCatalogIconId(PropertyHierarchyData fictiveCatalog)
        {
            var iconId = fictiveCatalog.IconId;

            if (iconId == null || _entityIconTable.GetIconById(iconId) == null)
            {
                iconId = _defaultCatalogIcon.Calculate();
            }

            return iconId;
        }
    }
}
