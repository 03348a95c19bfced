namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс сервиса авторизации
	/// </summary>
	public interface IAuthorizationService
	{
		/// <summary>
		/// Проверка разрешен доступ к объекту
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="rightType">Тип прав доступа</param>
		/// <param name="ignoreAdmin">Флаг обхода администратора</param>
		/// <returns>Результат проверки прав доступа</returns>
		bool IsAllowed(object obj, SecurityRightTypes rightType, bool ignoreAdmin = false);

		/// <summary>
		/// Проверка разрешен доступ к объекту
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <param name="rightType">Тип прав доступа</param>
		void Demand(object obj, SecurityRightTypes rightType);

		/// <summary>
		/// Контекст авторизации
		/// </summary>
		AuthorizationContext Context { get; }

		/// <summary>
		/// Получить права пользователя/роли по типу объекта доступа
		/// </summary>
		/// <param name="entityType">Тип объекта доступа</param>
		/// <returns>Информация о правах доступа на тип</returns>
		EntityTypeRightsInfo GetEntityTypeReadRights(SecurityObject entityType);

		/// <summary>
		/// Получить принципал сессии (для тестов)
		/// </summary>
		/// <param name="userName">Имя пользователя</param>
		ISecurityPrincipal Authorization(string userName);
	} // interface IAuthorizationService
} // namespace Dalritor.Core.Security
