/*
 * One node of the catalog tree, with an identifier, a node kind, a catalog entity type and filter,
 * an entity, and the profile and branch it refers to. Only Name and IconId can be set.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;

namespace Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader {
    public interface ICatalogTreeNode {
        CatalogTreeNodeIdentifier Id { get; }
        string Name { get; set; }
        CatalogTreeNodeType NodeType { get; }
        EntityType CatalogEntityType { get; }
        Expression CatalogFilter { get; }
        IEntity Entity { get; }
        int? IconId { get; set; }
        bool? HasChildren { get; }
        IUserProfile UserProfile { get; }

        IUserProfileBranch UserProfileBranch { get; }

    }
}
