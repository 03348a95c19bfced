using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Converters;

namespace Dalritor.DataStruct.Meta
{
	/// <summary>
	/// Политика удаления.
	/// </summary>
	[TypeConverter(typeof (LocalEnumConverter<DeletePolicy>))]
	public enum DeletePolicy
	{
		/// <summary>
		/// Запретить удаление
		/// </summary>
		[LocalizedDescription("DeletePolicyRestrict", true)]
		Restrict = 1,

		/// <summary>
		/// Удалить сущность вместе с сущностями, которые ей принадлежат (когда FK вгруппе Master-Child)
		/// </summary>
		[LocalizedDescription("DeletePolicyCascade", true)]
		Cascade = 2,

		/// <summary>
		/// Удалить сущность и обнулить ссылки на них (когда FK в группе Reference)
		/// </summary>
		[LocalizedDescription("DeletePolicyRemoveRefs", true)]
		RemoveRefs = 3
	} // enum DeletePolicy
} // namespace Dalritor.DataStruct.Meta
