using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.AppCommands
{
	/// <summary>
	/// Представляет сервис команд рабочего окна.
	/// </summary>
	public interface IAppCommandService : IAppCommandProvider
	{
		/// <summary>
		/// Добавляет команды.
		/// </summary>
		void AddProvider(IAppCommandProvider provider);

		/// <summary>
		/// Получает комманды для модуля.
		/// </summary>
		IEnumerable<IAppCommand> GetCommands(string moduleName);
	}
}
