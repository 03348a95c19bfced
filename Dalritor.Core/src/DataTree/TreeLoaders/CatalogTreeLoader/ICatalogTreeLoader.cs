/*
 * Loads catalog tree nodes and their entity repositories for a user profile, given either as an
 * IUserProfile or by its IUniqueIdentifier. Each profile-based query has one overload of each
 * kind, and a node can also be fetched by its identifier alone.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader {
    public interface ICatalogTreeLoader {
        IEnumerable<ICatalogTreeNode> GetRootNodes(IUniqueIdentifier userProfileId);
        IEnumerable<ICatalogTreeNode> GetRootNodes(IUserProfile userProfile);
        IEnumerable<ICatalogTreeNode> GetSubNodes(IUniqueIdentifier userProfileId, CatalogTreeNodeIdentifier nodeId);
        IEnumerable<ICatalogTreeNode> GetSubNodes(IUserProfile userProfile, CatalogTreeNodeIdentifier nodeId);

        /// <summary>
        /// Parameter order differs between these overloads: the identifier form takes the node
        /// first, while the IUserProfile form takes the profile first.
        /// </summary>
        IEntitiesRepository<IEntity> GetCatalogEntitiesRepository(CatalogTreeNodeIdentifier nodeId, IUniqueIdentifier profileId);
        IEntitiesRepository<IEntity> GetCatalogEntitiesRepository(IUserProfile userProfile, CatalogTreeNodeIdentifier nodeId);
        ICatalogTreeNode GetNodeForIdentifier(CatalogTreeNodeIdentifier nodeId);

        /// <summary>
        /// listViewSettings defaults to null; each returned tuple pairs a property with its
        /// SortDirection.
        /// </summary>
        IEnumerable<System.Tuple<CombinedEntityPropertyInfo, SortDirection>> GetSortOrder(ListViewSettings listViewSettings = null);
    }
}
