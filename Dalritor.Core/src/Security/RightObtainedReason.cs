using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Converters;
using System.ComponentModel;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Перечисление причин установки прав (для отображения в клиенте)
	/// </summary>
	[TypeConverter(typeof(LocalEnumConverter<RightObtainedReason>))]
	public enum RightObtainedReason
	{
		/// <summary>
		/// Права установлены только для пользователя
		/// </summary>
		[LocalizedDescription("UserPersonal", true)]
		UserPersonal,

		/// <summary>
		/// Права назначены самой записи об абъекте
		/// </summary>
		[LocalizedDescription("RolePersonal", true)]
		RolePersonal,

		/// <summary>
		/// Права установлены только для пользователя, и он входит в роли (у роли не установлены права, у пользователя установлены)
		/// </summary>
		[LocalizedDescription("UserInherited", true)]
		UserInherited,

		/// <summary>
		/// Права унаследованы от ролей
		/// </summary>
		[LocalizedDescription("RoleInherited", true)]
		RoleInherited,

		/// <summary>
		/// Права не установлены
		/// </summary>
		[LocalizedDescription("NoSet", true)]
		NoSet,
		// The names below are the ones the clients use for the members above.
		Personal = UserPersonal,
		MemberOf = RolePersonal,
		Inherited = UserInherited,
		MemberOfInherited = RoleInherited,
		NotRelated = NoSet
	} // enum RightObtainedReason
} // namespace Dalritor.Core.Security
