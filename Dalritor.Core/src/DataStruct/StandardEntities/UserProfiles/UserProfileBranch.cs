/*
 * UserProfileBranch is an entity whose values live in its base record and are read and written
 * through an indexer keyed by static IModelPropertyInfo descriptors, one per stored property. Each
 * typed property casts the indexer's result to its declared type. The descriptors have internal
 * setters, so they can only be assigned from within this assembly, and every accessor depends on
 * its descriptor being assigned before first use. Two non-null bool wrappers turn an unset value
 * into true.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles
{
    public class UserProfileBranch : BaseEntity, IUserProfileBranch
    {
        /// <summary>
        /// String names of the stored properties; several differ from their C# members, e.g. Icon
        /// is stored as "Icon2", HideCatalogBetweenEntities as "HideCatalogBetweenEntyties", and
        /// the "Nullable" members drop that suffix.
        /// </summary>
        public class PropertyName
        {
            public const string ProfileEntity = "Profile";
            public const string BranchName = "BranchName";
            public const string IsRoot = "IsRoot";
            public const string IsSimpleCatalogNullable = "IsSimpleCatalog";
            public const string TypeParent = "TypeParent";
            public const string TypeChild = "TypeChild";
            public const string ElementsSort = "ElementsSort";
            public const string FictiveSubCatalog = "FictiveSubCatalog";
            public const string JoinFilter = "JoinFilter";
            public const string HideCatalogBetweenEntities = "HideCatalogBetweenEntyties";
            public const string ShowParentChildCatalog = "ShowParentChildCatalog";
            public const string ChildWithChild = "ChildWithChild";
            public const string ShowChildChildCatalog = "ShowChildChildCatalog";
            public const string ManualSort = "ManualSort";
            public const string ShowObjectsInTreeNullable = "ShowObjectsInTree";
            public const string DefaultListView = "DefaultListView";
            public const string Icon = "Icon2";
            public const string Tag = "Tag";
        }


        /// <summary>
        /// Entity type name for this class.
        /// </summary>
        public const string Type = "UserProfileBranch";

        /// <summary>
        /// Descriptors are static, so one set is shared by all instances; each stays null until
        /// assigned.
        /// </summary>
        public static IModelPropertyInfo ProfileEntityPropertyInfo { get; internal set; }
        public static IModelPropertyInfo BranchNamePropertyInfo { get; internal set; }
        public static IModelPropertyInfo IsRootPropertyInfo { get; internal set; }
        public static IModelPropertyInfo IsSimpleCatalogNullablePropertyInfo { get; internal set; }
        public static IModelPropertyInfo TypeParentPropertyInfo { get; internal set; }
        public static IModelPropertyInfo TypeChildPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ElementsSortPropertyInfo { get; internal set; }
        public static IModelPropertyInfo FictiveSubCatalogPropertyInfo { get; internal set; }
        public static IModelPropertyInfo JoinFilterPropertyInfo { get; internal set; }
        public static IModelPropertyInfo HideCatalogBetweenEntitiesPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ShowParentChildCatalogPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ChildWithChildPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ShowChildChildCatalogPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ManualSortPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ShowObjectsInTreeNullablePropertyInfo { get; internal set; }
        public static IModelPropertyInfo DefaultListViewPropertyInfo { get; internal set; }
        public static IModelPropertyInfo IconPropertyInfo { get; internal set; }
        public static IModelPropertyInfo TagPropertyInfo { get; internal set; }

        public UserProfile ProfileEntity
        {
            // A stored null passes through the cast; a value of any type other than UserProfile
            // makes the getter throw InvalidCastException.
            get => (UserProfile)this[ProfileEntityPropertyInfo];
            set => this[ProfileEntityPropertyInfo] = value;
        }

        public string BranchName
        {
            get => (string)this[BranchNamePropertyInfo];
            set => this[BranchNamePropertyInfo] = value;
        }

        /// <summary>
        /// Casting a stored null to bool? yields null, which is distinct from false here and
        /// matters to the wrappers further down.
        /// </summary>
        public bool? IsRoot
        {
            get => (bool?)this[IsRootPropertyInfo];
            set => this[IsRootPropertyInfo] = value;
        }

        public bool? IsSimpleCatalogNullable
        {
            get => (bool?)this[IsSimpleCatalogNullablePropertyInfo];
            set => this[IsSimpleCatalogNullablePropertyInfo] = value;
        }

        public string TypeParent
        {
            get => (string)this[TypeParentPropertyInfo];
            set => this[TypeParentPropertyInfo] = value;
        }

        public string TypeChild
        {
            get => (string)this[TypeChildPropertyInfo];
            set => this[TypeChildPropertyInfo] = value;
        }

        public string ElementsSort
        {
            get => (string)this[ElementsSortPropertyInfo];
            set => this[ElementsSortPropertyInfo] = value;
        }

        public string FictiveSubCatalog
        {
            get => (string)this[FictiveSubCatalogPropertyInfo];
            set => this[FictiveSubCatalogPropertyInfo] = value;
        }

        public string JoinFilter
        {
            get => (string)this[JoinFilterPropertyInfo];
            set => this[JoinFilterPropertyInfo] = value;
        }

        public bool? HideCatalogBetweenEntities
        {
            get => (bool?)this[HideCatalogBetweenEntitiesPropertyInfo];
            set => this[HideCatalogBetweenEntitiesPropertyInfo] = value;
        }

        public bool? ShowParentChildCatalog
        {
            get => (bool?)this[ShowParentChildCatalogPropertyInfo];
            set => this[ShowParentChildCatalogPropertyInfo] = value;
        }

        public bool? ChildWithChild
        {
            get => (bool?)this[ChildWithChildPropertyInfo];
            set => this[ChildWithChildPropertyInfo] = value;
        }

        public bool? ShowChildChildCatalog
        {
            get => (bool?)this[ShowChildChildCatalogPropertyInfo];
            set => this[ShowChildChildCatalogPropertyInfo] = value;
        }

        /// <summary>
        /// Unboxing to int? needs a boxed int or null; a stored long or other numeric type would
        /// throw on read.
        /// </summary>
        public int? ManualSort
        {
            get => (int?)this[ManualSortPropertyInfo];
            set => this[ManualSortPropertyInfo] = value;
        }

        public bool? ShowObjectsInTreeNullable
        {
            get => (bool?)this[ShowObjectsInTreeNullablePropertyInfo];
            set => this[ShowObjectsInTreeNullablePropertyInfo] = value;
        }

        public string DefaultListView
        {
            get => (string)this[DefaultListViewPropertyInfo];
            set => this[DefaultListViewPropertyInfo] = value;
        }

        public IEntityIcon Icon
        {
            get => (IEntityIcon)this[IconPropertyInfo];
            set => this[IconPropertyInfo] = value;
        }

        public string Tag
        {
            get => (string)this[TagPropertyInfo];
            set => this[TagPropertyInfo] = value;
        }

        /// <summary>
        /// Non-null view of ShowObjectsInTreeNullable.
        /// </summary>
        public bool ShowObjectsInTree
        {
            // Unset counts as true: null gives true, true gives true, and only an explicit false
            // gives false.
            get => (ShowObjectsInTreeNullable == true) || (ShowObjectsInTreeNullable == null);
            // Always stores a concrete bool, so after any set the null default no longer applies.
            set => ShowObjectsInTreeNullable = value;
        }
        public bool IsSimpleCatalog
        {
            // Same rule as ShowObjectsInTree: null or true reads as true, false reads as false.
            get => (IsSimpleCatalogNullable == true) || (IsSimpleCatalogNullable == null);
            set => IsSimpleCatalogNullable = value;
        }

        public IUserProfile Profile
        {
            get => ProfileEntity;
            // Writes through the DbRecord string indexer under "Profile", the same name as
            // PropertyName.ProfileEntity, so the getter reads the value back through ProfileEntity
            // and its UserProfile cast.
            set => ((DbRecord)this)["Profile"] = value;
        }

        public void SetProfileByUid(IUniqueIdentifier uid)
        {
            // Resolves the uid to a UserProfile through the entity manager and stores it through
            // the ProfileEntity setter.
            ProfileEntity = EntityManager.GetEntity<UserProfile>(uid, true, false, null);
        }

        public override string ToString()
        {
            // Returns null when no branch name is stored.
            return BranchName;
        }

        /// <summary>
        /// True only when FictiveSubCatalog holds at least one non-whitespace character; null,
        /// empty or blank all give false.
        /// </summary>
        public bool IsFictiveSubCatalog => !string.IsNullOrWhiteSpace(FictiveSubCatalog);

        /// <summary>
        /// The entity type and manager go straight to the base; the descriptors are static, so the
        /// constructor does not assign them.
        /// </summary>
        public UserProfileBranch(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) 
        {

        }

        /// <summary>
        /// Exposes the base UID.
        /// </summary>
        public IUniqueIdentifier GetUID() => UID;
    }
}
