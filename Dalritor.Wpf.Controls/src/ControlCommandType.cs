namespace Dalritor.Wpf.Controls
{
	/// <summary>
	/// Порядок сохраняется для индексности.
	/// <para>
	/// Параметры командной области для представления в ленте.
	/// </para> 
	/// </summary>
	public enum ControlCommandType
	{
		/// <summary>
		/// Открыть список.
		/// </summary>
		OpenList,
		/// <summary>
		/// Экспортировать список.
		/// </summary>
		ExportList,
		/// <summary>
		/// Развернуть.
		/// </summary>
		Expand,
		/// <summary>
		/// Свернуть.
		/// </summary>
		Collapse,
		/// <summary>
		/// Сохранить.
		/// </summary>
		Save,
		/// <summary>
		/// Обновить.
		/// </summary>
		Refresh,
		/// <summary>
		/// Показать все параметры управления объектом.
		/// </summary>
		ShowRightTree,
	}
}
