namespace Dalritor.Wpf.Controls.AdminConsole
{
	/// <summary>
	/// Тип пользователя программы.
	/// </summary>
	public enum UserType
	{
		/// <summary>
		/// Обычный пользователь.
		/// </summary>
		Dalritor = 0,
		/// <summary>
		/// Пользователь из учетной домена.
		/// </summary>
		Windows
	}
}
