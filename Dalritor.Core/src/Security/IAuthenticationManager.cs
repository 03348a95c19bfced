using Dalritor.Core.Common;
using System.Collections.Generic;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс менеджера аутентификации
	/// </summary>
	public interface IAuthenticationManager
	{
		/// <summary>
		/// Получение присоединенных к SID
		/// </summary>
		/// <param name="uid">Идентификатор пользователя/роли</param>
		/// <returns>Список присоединенных к SID</returns>
		IEnumerable<IUniqueIdentifier> GetMembers(IUniqueIdentifier uid);

		/// <summary>
		/// Получить роли, в которые входит пользователь
		/// </summary>
		/// <param name="uid">UID субъекта</param>
		IEnumerable<IUniqueIdentifier> GetMemberOf(IUniqueIdentifier uid);

		/// <summary>
		/// Получение пользователя по идентификатору
		/// </summary>
		/// <param name="id">Идентификатор пользователя</param>
		/// <returns>Информация о пользователе</returns>
		UserInfo GetUserById(IUniqueIdentifier id);

		/// <summary>
		/// Получение информация о пользователе
		/// </summary>
		/// <param name="userName">Имя пользователя</param>
		/// <returns>Информация о пользователе</returns>
		UserInfo GetUser(string userName);

		/// <summary>
		/// Изменить пароль пользователя
		/// </summary>
		/// <param name="sid">Идентификатор пользователя</param>
		/// <param name="oldPassword">Старый пароль</param>
		/// <param name="newPassword">Новый пароль</param>
		/// <returns>Результат изменения пароля пользователя</returns>
		bool ChangePassword(IUniqueIdentifier sid, string oldPassword, string newPassword);

		/// <summary>
		/// Изменить пароль пользователя
		/// </summary>
		/// <param name="sid">Идентификатор пользователя</param>
		/// <param name="newPassword">Новый пароль</param>
		/// <returns>Результат изменения пароля пользователя</returns>
		bool ChangePassword(IUniqueIdentifier sid, string newPassword);

		/// <summary>
		/// Проверка пароля пользователя
		/// </summary>
		/// <param name="userName">Пользователь</param>
		/// <param name="password">Пароль</param>
		/// <returns>Результат проверки пароля</returns>
		bool CheckPassword(UserInfo userName, string password);

		/// <summary>
		/// Получить хэш пароля пользователя
		/// </summary>
		/// <param name="userName">Логин</param>
		/// <returns>Хэш пароля</returns>
		string GetPasswordHash(string userName);

		/// <summary>
		/// True when sid is the role that every user belongs to, so rights granted to it reach all
		/// users.
		/// </summary>
		bool IsAllUserRole(IUniqueIdentifier sid);

		/// <summary>
		/// Получение идентификатора системы
		/// </summary>
		IUniqueIdentifier GetSystemSid { get; }
	} // interface IAuthenticationManager
} // namespace Dalritor.Core.Security
