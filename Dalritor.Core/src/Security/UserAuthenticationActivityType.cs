namespace Dalritor.Core.Security
{
	/// <summary>
	/// Session-log entries for connecting and disconnecting; the ordinals are stored, so keep their
	/// order.
	/// </summary>
	public enum UserAuthenticationActivityType
	{
		/// <summary>
		/// Подключение
		/// </summary>
		Connect,

		/// <summary>
		/// Отключение
		/// </summary>
		Disconnect
	} // enum UserAuthenticationActivityType
} // namespace Dalritor.Core.Security
