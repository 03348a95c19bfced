namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс обработчика информации о объектах безопасности
	/// </summary>
	public interface ISecurityObjectProvider
	{
		/// <summary>
		/// Проверка наличия ограничения на доступ
		/// </summary>
		/// <param name="obj">Объект доступа</param>
		/// <returns>Результат проверки ограничения на доступ</returns>
		SecurityObject GetSecurityObject(object obj);
	} // interface ISecurityObjectProvider
} // namespace Dalritor.Core.Security
