namespace Dalritor.Wpf.Controls
{
	/// <summary>
	/// Представляет имя команды. Используется для создания команд по имени.
	/// </summary>
	public enum CommandName
	{
		/// <summary>
		/// Members carry implicit values from zero, so inserting or reordering them changes the
		/// numbers of every later member.
		/// </summary>
		Add,
		View,
		Edit,
		Delete,
		AddLink,
		EditRights,
		OpenList,
		ExportList,
		Expand,
		Collapse,
		Save,
		Refresh,
		ShowRightTree,
		ShowChanges,
		ShowRevisions,
		WorkWithVersions,
		Copy,
		Paste,
		Cut,
		OpenInTree,
		Import,
		DeleteLink,
		GoToType,
		Print,
		EditFile,
		Download,
		ShowAllVersions,
		OpenFile,
		ShowTypeInTree,
	}
}
