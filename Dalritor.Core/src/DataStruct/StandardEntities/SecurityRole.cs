/*
 * Security role entity holding a name, description and registration flag, each read and written
 * through the entity's property indexer. Before deletion, it removes every effective right
 * recorded under its UID.
 */
#region Usings

#endregion

using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class SecurityRole : BaseEntity
    {
        #region Fields

        public const string Type = "SecurityRole";

        #endregion

        #region Constructors

        public SecurityRole(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Static descriptors keyed into the indexer. They are assigned internally and must be set
        /// before the instance properties are used.
        /// </summary>
        public static IModelPropertyInfo RoleNamePropertyInfo { get; internal set; }
        public static IModelPropertyInfo DescriptionPropertyInfo { get; internal set; }
        public static IModelPropertyInfo RegistrationPropertyInfo { get; internal set; }

        public string RoleName
        {
            get { return (string) this[RoleNamePropertyInfo]; }
            set { this[RoleNamePropertyInfo] = value; }
        }

        public string Description
        {
            get { return (string) this[DescriptionPropertyInfo]; }
            set { this[DescriptionPropertyInfo] = value; }
        }

        public bool? Registration
        {
            get { return (bool?) this[RegistrationPropertyInfo]; }
            set { this[RegistrationPropertyInfo] = value; }
        }

        #endregion

        #region Nested Classes

        public class PropertyName
        {
            public const string RoleName = "RoleName";
            public const string Description = "Description";
            public const string Registration = "Registration";
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Runs before the entity is deleted. It removes all effective rights stored for this
        /// role's UID, so no right entries keep referring to the deleted role.
        /// </summary>
        public override void OnBeforeDelete()
        {
            EntityManager.SecurityService.AuthorizationManager.RemoveEffectiveRightForAll(UID);
        }

        #endregion

        /// <summary>
        /// Returns the inherited Name, not RoleName.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
