using Dalritor.Core.Common.Attributes;
using System;
using System.ComponentModel;
using Dalritor.Core.Common.Converters;

namespace Dalritor.DataStruct.Meta
{
	/// <summary>
	/// Типы действия, которое запрещено некоторым пользователям
	/// </summary>
	[Serializable]
	[Flags]
	[TypeConverter(typeof(LocalEnumConverter<ProhibitFlags>))]
	public enum ProhibitFlags
	{
		/// <summary>
		/// Нет ограничений
		/// </summary>
		[LocalizedDescription("", true)]
		None = 0,

		/// <summary>
		/// Ограничение на добавление
		/// </summary>
		[LocalizedDescription("ProhibitAdd", true)]
		Add = 1 << 0,

		/// <summary>
		/// Ограничение на редактирование
		/// </summary>
		[LocalizedDescription("ProhibitEdit", true)]
		Edit = 1 << 1,

		/// <summary>
		/// Ограничение на удаление
		/// </summary>
		[LocalizedDescription("ProhibitDelete", true)]
		Delete = 1 << 2,
		// The names below are the ones the clients use for the members above.
		ForbiddenDelete = Delete
	} // enum ProhibitFlags
} // namespace Dalritor.DataStruct.Meta
