namespace Dalritor.Core.Security
{
	/// <summary>
	/// User-management actions recorded in the session log; their order sets the stored values.
	/// </summary>
	public enum UserManagerActivityType
	{
		/// <summary>
		/// Добавление пользователя
		/// </summary>
		Add,

		/// <summary>
		/// Изменение пользователя
		/// </summary>
		Edit,

		/// <summary>
		/// Удаление пользователя
		/// </summary>
		Delete,

		/// <summary>
		/// Изменение пароля
		/// </summary>
		ChangePassword,
		// The names below are the ones the clients use for the members above.
		AddUser = Add,
		EditUser = Edit,
		DeleteUser = Delete
	} // enum UserManagerActivityType
} // namespace Dalritor.Core.Security
