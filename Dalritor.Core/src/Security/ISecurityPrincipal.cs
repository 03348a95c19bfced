using System.Security.Principal;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс аутентификации субъекта
	/// </summary>
	public interface ISecurityPrincipal : IPrincipal
	{
		/// <summary>
		/// Дескриптор контекста (Windows Domain)
		/// </summary>
		SecurityHandle ContextHandle { get; set; }

		/// <summary>
		/// Информация о субъекте безопасности
		/// </summary>
		SecurityInfo SecurityInfo { get; set; }
	} // interface ISecurityPrincipal
} // namespace Dalritor.Core.Security
