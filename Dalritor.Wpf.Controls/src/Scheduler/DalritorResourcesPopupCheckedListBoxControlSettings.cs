/*
 * Pairs DalritorResourcesPopupCheckedListBoxControl with its settings type in the DevExpress
 * settings provider, and copies SchedulerControl from the settings onto the editor when the
 * settings are assigned.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Scheduler.UI;

namespace Dalritor.Wpf.Controls.Scheduler
{
	/// <summary>
	/// Заменяет контрол DevExpress.Xpf.Scheduler.UI.ResourcesPopupCheckedListBoxControl
	/// </summary>
	public class DalritorResourcesPopupCheckedListBoxControlSettings : ResourcesPopupCheckedListBoxControlSettings
	{
		static DalritorResourcesPopupCheckedListBoxControlSettings()
		{
			RegisterEditor();
		}

		internal static void RegisterEditor()
		{
			// Gives the provider factories for both the editor and the settings. It is called from
			// both static constructors.
			EditorSettingsProvider.Default.RegisterUserEditor(
				typeof(DalritorResourcesPopupCheckedListBoxControl), 
				typeof(DalritorResourcesPopupCheckedListBoxControlSettings),
				() => new DalritorResourcesPopupCheckedListBoxControl(),
				() => new DalritorResourcesPopupCheckedListBoxControlSettings());
		}

		protected override void AssignToEditCore(IBaseEdit edit)
		{
			base.AssignToEditCore(edit);
			// Other editors get only the base assignment.
			if (!(edit is DalritorResourcesPopupCheckedListBoxControl editor))
				return;
			// Pushes the settings' SchedulerControl onto the editor, which runs the editor's
			// property-changed callback.
			this.SetValueFromSettings(ResourcesPopupCheckedListBoxControlSettings.SchedulerControlProperty, 
				 () => { editor.SchedulerControl = SchedulerControl; });
		}
	}
}
