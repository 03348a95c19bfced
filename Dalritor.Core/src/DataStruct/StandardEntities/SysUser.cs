/*
 * User account entity whose properties, including the role array, are stored through the entity's
 * property indexer using static descriptors. IsAdmin grants administrator status either by the
 * user's own identifier or by membership in the administrators role. Before deletion, the user's
 * global settings and effective rights are cleared, and then the base delete hook runs.
 */
#region Usings

using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Security.Data;

#endregion

namespace Dalritor.Core.DataStruct.StandardEntities
{
	public class SysUser : BaseEntity
	{
		#region Fields

		public const string Type = "SysUser";

		#endregion

		#region Constructors

		public SysUser(EntityType entityType, IEntityManager entityManager)
			: base(entityType, entityManager)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Indexer keys for each property. They are static and assigned internally, so they must
		/// exist before any instance accessor is called.
		/// </summary>
		public static IModelPropertyInfo UserNamePropertyInfo { get; internal set; }
		public static IModelPropertyInfo PasswordHashPropertyInfo { get; internal set; }
		public static IModelPropertyInfo GroupPropertyInfo { get; internal set; }
		public static IModelPropertyInfo IsActivePropertyInfo { get; internal set; }
		public static IModelPropertyInfo EmailPropertyInfo { get; internal set; }
		public static IModelPropertyInfo SecretQuestionPropertyInfo { get; internal set; }
		public static IModelPropertyInfo SecretAnswerPropertyInfo { get; internal set; }
		public static IModelPropertyInfo RegistrationNotFinishedPropertyInfo { get; internal set; }
		public static IModelPropertyInfo RoleArrayPropertyInfo { get; internal set; }
		public static IModelPropertyInfo IsWindowsPropertyInfo { get; internal set; }

		public string UserName
		{
			get { return (string) this[UserNamePropertyInfo]; }
			set { this[UserNamePropertyInfo] = value; }
		}

		public string PasswordHash
		{
			get { return (string) this[PasswordHashPropertyInfo]; }
			set { this[PasswordHashPropertyInfo] = value; }
		}

		public GroupEntity Group
		{
			get { return (GroupEntity) this[GroupPropertyInfo]; }
			set { this[GroupPropertyInfo] = value; }
		}

		public bool? IsActive
		{
			get { return (bool?) this[IsActivePropertyInfo]; }
			set { this[IsActivePropertyInfo] = value; }
		}

		public string Email
		{
			get { return (string) this[EmailPropertyInfo]; }
			set { this[EmailPropertyInfo] = value; }
		}

		public string SecretQuestion
		{
			get { return (string) this[SecretQuestionPropertyInfo]; }
			set { this[SecretQuestionPropertyInfo] = value; }
		}

		public string SecretAnswer
		{
			get { return (string) this[SecretAnswerPropertyInfo]; }
			set { this[SecretAnswerPropertyInfo] = value; }
		}

		public bool? RegistrationNotFinished
		{
			get { return (bool?) this[RegistrationNotFinishedPropertyInfo]; }
			set { this[RegistrationNotFinishedPropertyInfo] = value; }
		}

		/// <summary>
		/// Has no setter. Role membership is changed by modifying the returned array itself.
		/// </summary>
		public IArrayType<SecurityRole> RoleArray
		{
			get { return (IArrayType<SecurityRole>) this[RoleArrayPropertyInfo]; }
		}

		public bool? IsWindows
		{
			get { return (bool?) this[IsWindowsPropertyInfo]; }
			set { this[IsWindowsPropertyInfo] = value; }
		}

		#endregion

		#region Nested Classes

		/// <summary>
		/// Model property names. Some differ from the C# member names: PasswordHash maps to
		/// "UserPass" and RoleArray maps to "Roli".
		/// </summary>
		public class PropertyName
		{
			public const string UserName = "UserName";
			public const string PasswordHash = "UserPass";
			public const string Group = "Group";
			public const string IsActive = "IsActive";
			public const string Email = "Email";
			public const string SecretQuestion = "SecretQuestion";
			public const string SecretAnswer = "SecretAnswer";
			public const string RegistrationNotFinished = "RegistrationNotFinished";
			public const string RoleArray = "Roli";
			public const string IsWindows = "IsWindows";
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Exposes the same role array as a plain sequence.
		/// </summary>
		public IEnumerable<SecurityRole> Roles
		{
			get { return RoleArray; }
		}

		/// <summary>
		/// The static Equals compares the identifiers with null checks, so a null UID does not
		/// throw. A user counts as admin if it is the built-in administrator account or holds the
		/// administrators role.
		/// </summary>
		public bool IsAdmin()
		{
			return Equals(this.UID, SecurityConstants.UserAdministratorSid) ||
				Roles.Any(role => Equals(role.UID, SecurityConstants.RoleAdministratorsSid));
		}

		#endregion

		#region Overridden methods

		/// <summary>
		/// Per-user settings and rights keyed by this UID are removed first. The base hook is
		/// called last, so its work runs after the cleanup.
		/// </summary>
		public override void OnBeforeDelete()
		{
			EntityManager.GlobalSettings.ClearValuesForUser(UID);
			EntityManager.SecurityService.AuthorizationManager.RemoveEffectiveRightForAll(UID);
			base.OnBeforeDelete();
		}

		#endregion
	}
}
