/*
 * Defines the user profile entity, with a name, category and tag stored through the property
 * indexer. Its branches are fetched from the entity manager on each call. A static routine mirrors
 * every profile and branch row from the database views into a tree of custom security objects
 * under the profiles root. That routine creates missing objects, updates changed descriptions, and
 * removes objects whose rows no longer exist.
 */
#region Usings

using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Security;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.Security;

#endregion

namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles
{
    public class UserProfile : BaseEntity, IUserProfile
    {
        #region Fields

        public const string Type = "UserProfile";

        #endregion

        #region Constructors

        public UserProfile(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static indexer keys, assigned internally. They must be set before the instance
        /// properties are used.
        /// </summary>
        public static IModelPropertyInfo ProfileNamePropertyInfo { get; internal set; }
        public static IModelPropertyInfo CategoryNamePropertyInfo { get; internal set; }
        public static IModelPropertyInfo TagPropertyInfo { get; internal set; }

        public string ProfileName
        {
            get { return (string) this[ProfileNamePropertyInfo]; }
            set { this[ProfileNamePropertyInfo] = value; }
        }

        public string CategoryName
        {
            get { return (string) this[CategoryNamePropertyInfo]; }
            set { this[CategoryNamePropertyInfo] = value; }
        }

        public string Tag
        {
            get { return (string) this[TagPropertyInfo]; }
            set { this[TagPropertyInfo] = value; }
        }

        #endregion

        #region Nested Classes

        public class PropertyName
        {
            public const string ProfileName = "ProfileName";
            public const string CategoryName = "CategoryName";
            public const string Tag = "Tag";
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Resolved through the UI object info on every access rather than stored on the entity.
        /// </summary>
        public System.Windows.Media.ImageSource Icon
            => Common.UI.UIObjectInfo.GetInfo(this).Icon;

        #endregion

        #region public methods

        public IUniqueIdentifier GetUID()
        {
            return UID;
        }

        #endregion

        #region EntityType Extension methods

        /// <summary>
        /// Queries the source on every call for all branches whose Profile property equals this
        /// profile, with all properties loaded.
        /// </summary>
        public IEnumerable<IUserProfileBranch> GetBranchesFromSource()
        {
            var retrieveOptions = new RetrieveOptions<UserProfileBranch>(EntityType.GetModel())
            {
                Filter = Expression.Equal(Expression.EntityProperty("Profile"), this),
                LoadAllProperties = true
            };
            return EntityManager.GetEntities(retrieveOptions);
        }

        /// <summary>
        /// Looks up the branch type by name in the model. The cast throws if the entity found is of
        /// another type.
        /// </summary>
        public IUserProfileBranch GetBranchFromSource(IUniqueIdentifier branchId)
        {
            var entityType = EntityType.GetModel().GetEntityType("UserProfileBranch");
            return (UserProfileBranch) EntityManager.GetEntity(branchId, entityType);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Requires the model to contain the "UserProfile" and "UserProfileBranch" types. Both
        /// views are read in full into memory before any security object is touched.
        /// </summary>
        public static void AddOrUpdateSecurityObjects(ISqlAdapter sqlAdapter, IDataStructService dataStructService)
        {
            var profileEntityType = dataStructService.GetModel().GetEntityType(Type);
            var branchEntityType = dataStructService.GetModel().GetEntityType("UserProfileBranch");

            var selectProfilesQuery = new SqlSelectQuery
            {
                Columns = new List<SqlStatement>
                {
                    new SqlAliasableObject(new SqlIdentifier("UID"), "UID"),
                    new SqlAliasableObject(new SqlIdentifier("ProfileName"), "ProfileName")
                },
                From = new SqlFromClause(new SqlAliasableObject(new[] { "model", "v" + profileEntityType.Name }))
            };
            var existingProfiles = sqlAdapter.Select(selectProfilesQuery).GetDataTable();

            var selectProfileBranchesQuery = new SqlSelectQuery
            {
                Columns = new List<SqlStatement>
                {
                    new SqlAliasableObject(new SqlIdentifier("UID"), "UID"),
                    new SqlAliasableObject(new SqlIdentifier("Profile"), "Profile"),
                    new SqlAliasableObject(new SqlIdentifier("BranchName"), "BranchName")
                },
                From = new SqlFromClause(new SqlAliasableObject(new[] { "model", "vUserProfileBranch" }))
            };
            var existingBranches = sqlAdapter.Select(selectProfileBranchesQuery).GetDataTable();

            // Maps each profile UID to the set of its branch UIDs. The removal pass compares
            // security object SOIDs against these keys, since objects are created with the row UID
            // as their SOID.
            var currentObjectsMap = new Dictionary<string, HashSet<string>>();
            foreach (System.Data.DataRow profileRow in existingProfiles.Rows)
            {
                var profileUid = profileRow["UID"].ToString();
                // An existing object keeps its place in the tree. Only its description is brought
                // in line with the profile name.
                var profileSO = CustomSecurityObject.GetSecurityObjectBySoid(profileUid);
                if (profileSO != null)
                {
                    // if already exists update with new data if required.
                    if (profileSO.Description != profileRow["ProfileName"].ToString())
                    {
                        // Written only when the text differs, which avoids an update when nothing
                        // changed.
                        profileSO.SetDescription(profileRow["ProfileName"].ToString());
                    }
                }
                else
                {
                    // if not found create new one.
                    profileSO = CustomEntitySecurityObject.AddEntitySecurityObject(profileUid, profileEntityType,
                        SecurityObject.ProfilesSO.SOID, profileRow["ProfileName"].ToString(), SecurityRightTypes.ReadWrite);
                }

                // Scans every branch row for each profile. Branch rows whose Profile matches no
                // profile row are never visited or mapped.
                var profileBranches = existingBranches.Rows.Cast<System.Data.DataRow>()
                    .Where(row => row["Profile"].ToString() == profileUid).ToList();
                // Dictionary.Add throws if the profile view returns the same UID twice.
                currentObjectsMap.Add(profileUid, new HashSet<string>(profileBranches.Select(row => row["UID"].ToString())));
                foreach (System.Data.DataRow branchRow in profileBranches)
                {
                    var branchUid = branchRow["UID"].ToString();
                    // Branch objects are found by UID alone. An existing one is renamed but not
                    // moved, while a new one is created under this profile's object with
                    // read-write rights.
                    var existingBranchSO = CustomSecurityObject.GetSecurityObjectBySoid(branchUid);
                    if (existingBranchSO != null)
                    {
                        // if already exists update with new data if required.
                        if (existingBranchSO.Description != branchRow["BranchName"].ToString())
                        {
                            existingBranchSO.SetDescription(branchRow["BranchName"].ToString());
                        }
                    }
                    else
                    {
                        // if not found create new one.
                        CustomEntitySecurityObject.AddEntitySecurityObject(branchUid, branchEntityType, profileSO.SOID,
                            branchRow["BranchName"].ToString(), SecurityRightTypes.ReadWrite);
                    }
                }
            }

            // remove invalid security objects
            var objectsToRemove = new List<CustomSecurityObject>();
            // Only direct children of the profiles root and their direct children are checked.
            // Removals are applied after the walk, so the walk sees the tree as it was before any
            // removal.
            foreach (var profileSO in CustomSecurityObject.GetChildSecurityObjects(SecurityObject.ProfilesSO))
            {
                var branchSOs = CustomSecurityObject.GetChildSecurityObjects(profileSO);
                // A profile missing from the view is removed together with all of its branch
                // objects.
                if (!currentObjectsMap.ContainsKey(profileSO.SOID))
                {
                    objectsToRemove.Add(profileSO);
                    objectsToRemove.AddRange(branchSOs);
                }
                else
                {
                    foreach (var branchSO in branchSOs)
                    {
                        // A branch object no longer listed for its profile is removed, even if its
                        // profile remains.
                        if (!currentObjectsMap[profileSO.SOID].Contains(branchSO.SOID))
                        {
                            objectsToRemove.Add(branchSO);
                        }
                    }
                }
            }
            foreach (var objectToRemove in objectsToRemove)
            {
                CustomSecurityObject.RemoveSecurityObject(objectToRemove.SOID);
            }
        }

        /// <summary>
        /// Shows the profile name.
        /// </summary>
        public override string ToString()
        {
            return ProfileName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// These three members always return null for this entity.
        /// </summary>
        public IUserProfile OriginalProfile
        {
            get { return null; }
        }

        public IEntity OriginalEntity
        {
            get { return null; }
        }

        public IEntity ParentEntity
        {
            get { return null; }
        }

        #endregion
    }
}
