using System;
using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor.State
{
	/// <summary>
	/// Snapshot of an edited list view, kept on the undo and redo stacks of the list view editor.
	/// </summary>
	public class ListViewEditorState
	{
		public ListViewEditorState(ListView listView, DateTime time)
		{
			ListView = listView;
			Time = time;
		}

		public ListView ListView { get; }

		/// <summary>
		/// When the snapshot was taken.
		/// </summary>
		public DateTime Time { get; }
	}
}
