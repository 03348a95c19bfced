using Dalritor.Core.Common;

namespace Dalritor.Core.Security
{
	/// <summary>
	/// Интерфейс класса-оболочки с основной информацией о объекте безопасности
	/// </summary>
	public interface ISIDInfo
	{
		/// <summary>
		/// Идентификатор в базе данных
		/// </summary>
		IUniqueIdentifier UID { get; }

		/// <summary>
		/// Описание записи
		/// </summary>
		string SIDDescription { get; }

		/// <summary>
		/// Флаг встроенной записи
		/// </summary>
		bool IsBuiltIn { get; }

		/// <summary>
		/// Действие записи
		/// </summary>
		bool IsActive { get; }
	} // interface ISIDInfo
} // namespace Dalritor.Core.Security
