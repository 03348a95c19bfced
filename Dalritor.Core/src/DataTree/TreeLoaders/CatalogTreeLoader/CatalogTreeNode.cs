/*
 * Plain data holder for one node of a catalog tree: its identifier, name, node type, catalog
 * entity type and filter, bound entity, optional icon id and child flag, plus a user profile and
 * branch. It has no logic of its own.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;

namespace Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader
{
    public class CatalogTreeNode : ICatalogTreeNode
    {
        #region ICatalogTreeNode Members

        public CatalogTreeNodeIdentifier Id { get; set; }

        public String Name { get; set; }

        public CatalogTreeNodeType NodeType { get; set; }

        public EntityType CatalogEntityType { get; set; }

        public Expression CatalogFilter { get; set; }

        public IEntity Entity { get; set; }

        public Int32? IconId { get; set; }
        public Boolean? HasChildren { get; set; }
        #endregion

        public IUserProfile UserProfile { get; set; }
        public IUserProfileBranch UserProfileBranch { get; set; }
    }
}
