using Dalritor.Core.Common;
using System.Collections;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс сервиса безопасности
	/// </summary>
	public interface ISecurityService
	{
		/// <summary>
		/// Сервис аутентификации
		/// </summary>
		IAuthenticationService AuthenticationService { get; }

		/// <summary>
		/// Сервис авторизации
		/// </summary>
		IAuthorizationService AuthorizationService { get; }

		/// <summary>
		/// Сервис управления аутентификацией
		/// </summary>
		IAuthenticationManager AuthenticationManager { get; }

		/// <summary>
		/// Сервис управления авторизацией
		/// </summary>
		IAuthorizationManager AuthorizationManager { get; }

		/// <summary>
		/// Проверка доступа для набора объектов
		/// </summary>
		/// <param name="objects">Набор объекта доступа</param>
		/// <param name="rightTypes">Тип прав доступа</param>
		/// <param name="ignoreAdmin">Флаг обхода администратора</param>
		/// <returns>Результат проверки прав доступа</returns>
		bool IsSecurityAllowed(IEnumerable objects, SecurityRightTypes rightTypes, bool ignoreAdmin = false);

		/// <summary>
		/// Проверка доступа для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="rightTypes">Тип прав доступа</param>
		/// <param name="ignoreAdmin">Флаг обхода администратора</param>
		/// <returns>Результат проверки прав доступа</returns>
		bool IsSecurityAllowed(object obj, SecurityRightTypes rightTypes, bool ignoreAdmin = false);

		/// <summary>
		/// Проверка авторизации
		/// </summary>
		/// <returns>Результат авторизации</returns>
		bool IsAuthenticated();

		/// <summary>
		/// Получить информацию о пользователе
		/// </summary>
		/// <param name="userName">Имя пользователя</param>
		/// <returns>Инофрмация о пользователе</returns>
		UserInfo GetUserInfo(string userName);

		/// <summary>
		/// Проверка доступа для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="authService">Менеджер авторизации</param>
		/// <param name="rightTypes">Тип прав доступа</param>
		/// <returns>Результат проверки прав доступа</returns>
		bool IsSecurityAllowed(object obj, IAuthorizationService authService, SecurityRightTypes rightTypes);

		/// <summary>
		/// Добавить запись на чтение для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <returns>Результат добавления записи об объекте</returns>
		bool AllowRead(object obj, IUniqueIdentifier sid);

		/// <summary>
		/// Добавить запись на запись для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <returns>Результат добавления записи об объекте</returns>
		bool AllowWrite(object obj, IUniqueIdentifier sid);

		/// <summary>
		/// Изменить запись на чтение на отказ для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <returns>Результат изменения записи об объекте</returns>
		bool DenyRead(object obj, IUniqueIdentifier sid);

		/// <summary>
		/// Изменить запись на запись на отказ для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <returns>Результат изменения записи об объекте</returns>
		bool DenyWrite(object obj, IUniqueIdentifier sid);

		/// <summary>
		/// Получить имя текущего пользователя
		/// </summary>
		/// <returns>Имя текущего пользователя</returns>
		string GetCurrentUserName();

		/// <summary>
		/// Получить идентификатор текущего пользователя
		/// </summary>
		/// <returns>Идентификатор пользователя</returns>
		IUniqueIdentifier GetCurrentUserId();
	} // interface ISecurityService
} // namespace Dalritor.Core.Security
