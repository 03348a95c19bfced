/*
 * Tracks unsaved changes and lets callers save them, through a method or a RelayCommand, or reject
 * them.
 */
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls
{
	public interface IChangeableControl
	{
		bool IsChanged { get; }

		bool CanSave { get; }

		RelayCommand SaveCommand { get; }

		bool SaveChanges();

		void RejectChanges();

		string ChangebleObjectDisplayName { get; }
	}
}
