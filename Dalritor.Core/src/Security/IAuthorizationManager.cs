using Dalritor.Core.Common;
using System.Collections.Generic;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс менеджера авторизации
	/// </summary>
	public interface IAuthorizationManager
	{
		/// <summary>
		/// Получение списка SID, имеющих доступ на объект
		/// </summary>
		/// <param name="obj">Объект</param>
		/// <returns>Список SID</returns>
		IEnumerable<IUniqueIdentifier> GetAssignedSIDAll(object obj);

		/// <summary>
		/// Получение списка SID, имеющих доступ на объект
		/// </summary>
		/// <param name="obj">Объект</param>
		/// <returns>Список SID</returns>
		IEnumerable<IUniqueIdentifier> GetAssignedSIDs(object obj);

		/// <summary>
		/// Получить список SOID, используемые в правах доступа для SID
		/// </summary>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <returns>Список объектов</returns>
		IEnumerable<string> GetAssignedSOIDs(IUniqueIdentifier sid);

		/// <summary>
		/// Устанавливает ORight для объекта.
		///		Предусмотрена только возможность изменения автором (создателем) прав доступа к сущности (не режим редактирования)
		/// </summary>
		/// <param name="obj">Объект доступа</param> 
		/// <param name="message">Сообщение об ошибке</param>
		bool SetOnlyAuthorRight(object obj, SecurityRightTypes rights, out string message);

		/// <summary>
		/// Удаляет ORight для объекта. Т.е. объект становится обычным.
		/// Обе проверки:и на RWOAuthor и на RWOEditor выполняються при установки и удалении. При редактировании проверяется и на то и на то, 
		/// ибо ясно же не бывает случая, когда кроме автора, кто-то еще имеет право RWOEditor.
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="message">Сообщение об ошибке</param>
		bool RemoveOnlyAuthorRight(object obj, out string message);

		/// <summary>
		/// Получить ORight объекты
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <returns>Порай прав</returns>
		SecurityRightTypes GetOnlyAuthorRights(object obj);

		/// <summary>
		/// Устанавливает Right для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <param name="right">Комбинация прав</param>
		/// <param name="message">Сообщение об ошибке</param>
		/// <returns>Результат установки прав объекта для субъекта</returns>
		bool SetPersonalRight(object obj, IUniqueIdentifier sid, SecurityRightCombo right, out string message);

		/// <summary>
		/// Удаляет Right для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <param name="message">Сообщение об ошибке</param>
		/// <returns>Результат удаления прав объекта для субъекта</returns>
		bool RemoveEffectiveRight(object obj, IUniqueIdentifier sid, out string message);

		/// <summary>
		/// Удаление эффективных прав для объекта
		/// </summary>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		void RemoveEffectiveRightForAll(IUniqueIdentifier sid);

		/// <summary>
		/// Получить личную комбинацию прав для объекта 
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <returns>Личную комбинация прав</returns>
		SecurityRightCombo GetPersonalRight(object obj, IUniqueIdentifier sid);

		/// <summary>
		/// Получить унаследованная комбинация прав для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <returns>Унаследованная комбинация прав</returns>
		SecurityRightCombo GetInheritedRight(object obj, IUniqueIdentifier sid);

		/// <summary>
		/// Получить эффективная комбинация прав для объекта
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <param name="authorRights">Флаг явного запроса авторских прав</param>
		/// <returns>Эффективная комбинация прав</returns>
		SecurityRightCombo GetEffectiveRight(object obj, IUniqueIdentifier sid, bool authorRights);

		/// <summary>
		/// Проверка: пользователь администратор или нет
		/// </summary>
		/// <param name="sid">Идентификатор пользователя</param>
		bool IsAdmin(ISecurityIdentity sid);

		/// <summary>
		/// Удаление из кэша
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		void RemoveFromCache(object obj, IUniqueIdentifier sid);

		/// <summary>
		/// Получить права пользователя/роли по замороженному объекту доступа
		/// </summary>
		/// <param name="sid">Идентификатор пользователя/роли</param>
		/// <param name="securityObjects">Замороженный объект доступа</param>
		/// <returns>Информация о правах доступа на тип</returns>
		EntityTypeRightsInfo GetRightsOnType(IUniqueIdentifier sid, SecurityObject securityObjects);

		/// <summary>
		/// Очистить кэш прав
		/// </summary>
		void ClearCache();
	} // interface IAuthorizationManager
} // namespace Dalritor.Core.Security
