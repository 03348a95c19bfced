using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс обработчика действий для работы с AD
	/// </summary>
	public interface IADPrincipalService
	{
		/// <summary>
		/// Получение списка пользователей домена
		/// </summary>
		/// <param name="onlyEnabled">Флаг возвращения пользователей</param>
		/// <returns>Список пользователей</returns>
		IEnumerable<UserInfo> GetDomainUsers(bool onlyEnabled = true);

		/// <summary>
		/// Получение объекта пользователя
		/// </summary>
		/// <param name="downLevelLogonName">Строка авторизации DOMAIN\UserName</param>
		/// <returns>Объект пользователя</returns>
		UserPrincipal GetUserPrincipal(string downLevelLogonName);

		/// <summary>
		/// Аутентификация пользователя
		/// </summary>
		/// <param name="username">Логин</param>
		/// <param name="password">Пароль</param>
		/// <returns>Результат авторизации пользователя</returns>
		bool Authenticate(string username, string password);
	} // interface IADPrincipalService
} // namespace Dalritor.Core.Security
