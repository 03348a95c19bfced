namespace Dalritor.Wpf.Controls.AppCommands
{
	/// <summary>
	/// Тип элемента в панели инструментов.
	/// </summary>
	public enum ToolBarItemType
	{
		/// <summary>
		/// Кнопка.
		/// </summary>
		Button = 0,
		/// <summary>
		/// Текстовое поле.
		/// </summary>
		StateBox,
		/// <summary>
		/// Выпадающий элемент.
		/// </summary>
		PopupMenu,
		/// <summary>
		/// Разделённая пара "Основная кнопка + выпадающий элемент".
		/// </summary>
		SplitButtonWithPopupMenu,
	}
}
