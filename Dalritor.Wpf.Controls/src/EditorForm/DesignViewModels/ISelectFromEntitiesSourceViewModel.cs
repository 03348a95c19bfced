/*
 * Settings and commands of a control that picks entities from a source. Flags choose which buttons
 * show and turn on search, asynchronous, immediate or manual loading, display in a window and
 * settings. It also holds the parent and display properties, a list view settings name and a
 * display count string. Its get-only edit or view, refresh, add and select commands are
 * RelayCommands.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
	public interface ISelectFromEntitiesSourceViewModel
	{
		bool ShowClear { get; set; }
		bool ShowAdd { get; set; }
		bool ShowEdit { get; set; }
		bool ShowRefresh { get; set; }
		bool SearchEnabled { get; set; }
		bool LoadAsync { get; set; }
		bool LoadImmediately { get; set; }
		bool ShowOnlyDisplayProperty { get; set; }
		bool ShowInWindow { get; set; }
		IRuntimePropertyInfo ParentProperty { get; set; }
		IRuntimePropertyInfo DisplayProperty { get; set; }
		string ListViewSettingsName { get; set; }
		RelayCommand EditOrViewCommand { get; }
		RelayCommand RefreshCommand { get; }
		RelayCommand AddCommand { get; }
		RelayCommand SelectCommand { get; }
		bool LoadMannualy { get; set; }
		string DisplayCount { get; set; }
		bool ShowSettings { get; set; }
	}
}
