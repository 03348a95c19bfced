/*
 * One branch of an IUserProfile, linked back to it through the settable Profile property, holding
 * catalog display settings and a DefaultListView name.
 */
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles {
    public interface IUserProfileBranch {
        IUserProfile Profile { get; set; }

        string BranchName { get; set; }
        /// <summary>
        /// The bool? and int? members can stay null, a state distinct from false or 0, so readers
        /// must handle null separately.
        /// </summary>
        bool? IsRoot { get; set; }
        IEntityIcon Icon { get; set; }
        bool IsSimpleCatalog { get; set; }

        string TypeParent { get; set; }
        string TypeChild { get; set; }
        string FictiveSubCatalog { get; set; }
        string JoinFilter { get; set; }
        bool? HideCatalogBetweenEntities { get; set; }
        bool? ShowParentChildCatalog { get; set; }
        bool? ChildWithChild { get; set; }
        bool? ShowChildChildCatalog { get; set; }
        int? ManualSort { get; set; }
        bool ShowObjectsInTree { get; set; }

        string DefaultListView { get; set; }
        string Tag { get; set; }

        IUniqueIdentifier GetUID();
    }
}
