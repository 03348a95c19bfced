using System;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Тип прав доступа
	/// </summary>
	[Flags]
	public enum SecurityRightTypes
	{
		/// <summary>
		/// Нет доступа
		/// </summary>
		None = 0,

		/// <summary>
		/// Чтение
		/// </summary>
		Read = 1,

		/// <summary>
		/// Запись
		/// </summary>
		Write = 2,

		/// <summary>
		/// Чтение и запись
		/// </summary>
		ReadWrite = 3,

		/// <summary>
		/// Выполнение
		/// </summary>
		Execute = 4,

		/// <summary>
		/// Чтение и выполнение
		/// </summary>
		ReadExecute = 5,

		/// <summary>
		/// Чтение, запись и выполнение
		/// </summary>
		All = 7,
		// The names below are the ones the clients use for the members above.
		Nothing = None,
		No = None,
		View = Read,
		Select = Read,
		Open = Read,
		Edit = Write,
		Modify = Write,
		Update = Write,
		Editing = Write,
		Create = Write,
		Delete = Write,
		ObjectMetaEdit = Write,
		SetCustom = Write,
		ViewAdd = ReadWrite,
		Exe = Execute,
		Execution = Execute,
		ExecuteSecurityRight = Execute,
		Manage = All,
		Control = All,
		Admin = All,
		Allow = All
	} // enum SecurityRightTypes
} // namespace Dalritor.Core.Security
