namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс менеджера безопасности
	/// </summary>
	public interface ISecurityManager : IAuthorizationManager, IAuthenticationManager
	{
		/// <summary>
		/// Сбросить соединение с базой данных
		/// </summary>
		void ResetDbConnection();
	} // interface ISecurityManager
} // namespace Dalritor.Core.Security
