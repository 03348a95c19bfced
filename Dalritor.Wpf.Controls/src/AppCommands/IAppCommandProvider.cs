using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.AppCommands
{
	/// <summary>
	/// Представляет интерфейс провайдера комманд рабочего окна.
	/// </summary>
	public interface IAppCommandProvider
	{
		/// <summary>
		/// Получает коллекцию комманд.
		/// </summary>
		IEnumerable<IAppCommand> GetCommands();

		/// <summary>
		/// Имя владельца комманд.
		/// </summary>
		string Owner { get; }
	}
}
