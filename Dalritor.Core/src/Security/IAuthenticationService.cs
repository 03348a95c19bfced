using System.Security.Principal;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс сервиса аутентификации
	/// </summary>
	public interface IAuthenticationService
	{
		/// <summary>
		/// Аутентификация
		/// </summary>
		/// <param name="userName">Имя пользователя</param>
		/// <param name="password">Пароль</param>
		/// <param name="nofitySystemAfterAuthentification">Флаг отображения окна с оповещением после подключения</param>
		void Authenticate(string userName, string password, bool nofitySystemAfterAuthentification = true);

		/// <summary>
		/// Выход из системы
		/// </summary>
		/// <param name="nofitySystemAfterAuthentification">Флаг отображения окна с оповещением после подключения</param>
		void LogOff(bool nofitySystemAfterAuthentification = true);

		/// <summary>
		/// Получить учетные данные
		/// </summary>
		/// <param name="userName">Имя пользователя</param>
		/// <param name="password">Пароль</param>
		/// <returns>Объект учетных данных</returns>
		SecurityCredential AcquireCredential(string userName, string password);

		/// <summary>
		/// Возвращает true если аутентификации была, и false если она не состоялась
		/// </summary>
		bool IsAuthenticated { get; }

		/// <summary>
		/// Текущие учетные данные
		/// </summary>
		ISecurityPrincipal Principal { get; }

		/// <summary>
		/// Установить текущие учетные данные
		/// </summary>
		/// <param name="principal">Учетные данные</param>
		void SetPrincipal(ISecurityPrincipal principal);

		/// <summary>
		/// Текущие учетные данные
		/// </summary>
		ISecurityIdentity Identity { get; }

		/// <summary>
		/// Идентификатор сессии
		/// </summary>
		string SessionId { get; }
	} // interface IAuthenticationService
} // namespace Dalritor.Core.Security
