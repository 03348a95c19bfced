namespace Dalritor.Core.Security
{
	/// <summary>
	/// Role-management actions recorded in the session log; the ordinal values are the stored
	/// codes, so append new members at the end.
	/// </summary>
	public enum RoleManagerActivityType
	{
		/// <summary>
		/// Добавление роли
		/// </summary>
		Add,

		/// <summary>
		/// Изменение роли
		/// </summary>
		Edit,

		/// <summary>
		/// Удаление роли
		/// </summary>
		Delete,

		/// <summary>
		/// Вхождение роли в другую роль
		/// </summary>
		SetToUser,

		/// <summary>
		/// Выход роли из другой роли
		/// </summary>
		UpsetOfUser,
		// The names below are the ones the clients use for the members above.
		AddRole = Add,
		EditRole = Edit,
		DeleteRole = Delete
	} // enum RoleManagerActivityType
} // namespace Dalritor.Core.Security
