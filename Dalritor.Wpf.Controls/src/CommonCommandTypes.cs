namespace Dalritor.Wpf.Controls
{
	/// <summary>
	/// Представляет набор самых общих команд, которые могут быть не связаны с приложением.
	/// </summary>
	public enum CommonCommandTypes
	{
		/// <summary>
		/// Представляет команду для отмены изменений дерева.
		/// </summary>
		RevertTree
	}
}
