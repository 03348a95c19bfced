using System.Collections.Generic;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using Dalritor.Wpf.Controls.AppCommands;

namespace Dalritor.Wpf.Controls
{
	/// <summary>
	/// Builds context menus from bar actions, placing them by the given ribbon target.
	/// </summary>
	public interface IWpfContextMenuService
	{
		/// <summary>
		/// Создается контекстное меню
		/// </summary>
		/// <param name="barItems">
		/// Пункты меню
		/// </param>
		void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems);

		/// <summary>
		/// Создается контекстное меню
		/// </summary>
		/// <param name="barItems">
		/// Пункты меню
		/// </param>
		/// <param name="category">
		/// Вкладка главного меню
		/// </param>
		void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, RibbonPageCategory category);

		/// <summary>
		/// Создается контекстное меню
		/// </summary>
		/// <param name="barItems">
		/// Пункты меню
		/// </param>
		/// <param name="group">
		/// Группа главного меню
		/// </param>
		void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, RibbonPageGroup group);
		/// <summary>
		/// Fills the menu from the commands of the given provider.
		/// </summary>
		void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, IAppCommandProvider appCommandProvider);

		/// <summary>
		/// Создается контекстное меню
		/// </summary>
		/// <param name="barItems">
		/// Пункты меню
		/// </param>
		/// <param name="commands">
		/// Пункты меню, которые мы вкладываем
		/// </param>
		void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, IEnumerable<string> commands);

		/// <summary>
		/// Создается контекстное меню
		/// </summary>
		/// <param name="barItems">
		/// Пункты меню
		/// </param>
		/// <param name="page">
		/// Страница главного меню
		/// </param>
		void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, RibbonPage page);
	}
}
