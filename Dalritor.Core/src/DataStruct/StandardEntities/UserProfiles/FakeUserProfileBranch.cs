/*
 * Describes one branch of a user profile as a set of settable properties, and each instance gets
 * its own Guid-based identifier when it is created. CopyFrom fills the properties from another
 * branch through reflection and leaves the identifier untouched.
 */
using System;
using System.Reflection;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles
{
    public class FakeUserProfileBranch : IUserProfileBranch
    {
        /// <summary>
        /// This is created once per instance and never reassigned. A copy made with CopyFrom
        /// therefore keeps an id distinct from its source, and FakeUserProfile.GetBranchFromSource
        /// matches branches against this value.
        /// </summary>
        private readonly UniqueIdentifierGuid _uid = new UniqueIdentifierGuid(Guid.NewGuid());

        public IUserProfile Profile { get; set; }
        public string BranchName { get; set; }
        public bool? IsRoot { get; set; }
        public bool? IsGroup { get; set; }
        public IEntityIcon Icon { get; set; }
        public bool IsSimpleCatalog { get; set; }
        public string TypeParent { get; set; }
        public string TypeChild { get; set; }
        public string ElementsSort { get; set; }
        public string FictiveSubCatalog { get; set; }
        public string JoinFilter { get; set; }
        public bool? HideEmptyCatalog { get; set; }
        public bool? HideCatalogBetweenEntities { get; set; }
        public bool? ShowParentChildCatalog { get; set; }
        public bool? ShowWithPages { get; set; }
        public bool? ChildWithChild { get; set; }
        public bool? ShowChildChildCatalog { get; set; }
        public int? ManualSort { get; set; }
        public bool ShowObjectsInTree { get; set; }
        public string DefaultListView { get; set; }
        public string Tag { get; set; }

        public IUniqueIdentifier GetUID() => _uid;

        public void CopyFrom(IUserProfileBranch source)
        {
            //копируем свойства
            var props = typeof(IUserProfileBranch).GetProperties();
            // Every property the interface declares is copied with no accessor check.
            // Reference-typed values end up shared with the source object rather than duplicated.
            foreach (var prop in props)
                prop.SetValue(this, prop.GetValue(source, null), null);
        }

        /// <summary>
        /// Returns null while BranchName is unset.
        /// </summary>
        public override string ToString() => BranchName;
    }
}
