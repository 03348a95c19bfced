using System.Security.Principal;
using Dalritor.Core.Common;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс строки безопасности аутентификации
	/// </summary>
	public interface ISecurityIdentity : IIdentity
	{
		/// <summary>
		/// Идентификатор в базе данных
		/// </summary>
		IUniqueIdentifier UID { get; }
	} // interface ISecurityIdentity
} // namespace Dalritor.Core.Security
