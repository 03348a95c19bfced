/*
 * Design settings for an entity collection grid. Entity type, list view settings, DevExpress
 * filter and search panel modes, grid view style, parent property and height can be set. Grouping,
 * sorting, filtering, group panel and settings flags are read-only.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Wpf.Controls.EditorForm.Interfaces
{
	public interface IEntitiesCollectionDesignViewModel
	{
		EntityType EntityType { get; set; }
		ListViewSettings ListViewSettings { get; set; }
		ShowFilterPanelMode ShowFilterPanelMode { get; set; }
		bool ShowSearchPanelFindButton { get; set; }
		FindMode SearchPanelFindMode { get; set; }
		ShowSearchPanelMode ShowSearchPanelMode { get; set; }
		GridViewStyle GridViewStyle { get; set; }
		IRuntimePropertyInfo ParentProperty { get; set; }
		double Height { get; set; }
		bool AllowGrouping { get; }
		bool AllowSorting { get; }
		bool AllowFilter { get; }
		bool ShowGroupPanel { get; }
		bool ShowSettings { get; }
	}
}
