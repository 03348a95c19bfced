using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
	/// <summary>
	/// Row of the list of saved list views of an entity type. The caption is edited here and
	/// written into the settings by FlushChanges; the view itself is edited in place by the list
	/// view editor, and a row counts as changed once its view differs from the one it was loaded
	/// (or last flushed) with.
	/// </summary>
	public class ListViewSettingsVm : ViewModelBase
	{
		private readonly IListViewSettingsService _listViewSettingsService;
		private readonly bool _isEditable;
		private readonly EntityType _entityType;
		private ListView _savedView;
		private string _caption;
		private bool _isNew;

		/// <summary>
		/// isEditable is false for list views of other entity types, which are only shown.
		/// </summary>
		public ListViewSettingsVm(ListViewSettings listViewSettings, IListViewSettingsService listViewSettingsService, bool isEditable, EntityType entityType)
		{
			ListViewSettings = listViewSettings;
			_listViewSettingsService = listViewSettingsService;
			_isEditable = isEditable;
			_entityType = entityType;
			_caption = listViewSettings.Caption;
			_savedView = CopyView();
		}

		public ListViewSettings ListViewSettings { get; }

		public ListView View => ListViewSettings.View;

		public string Name => ListViewSettings.Name;

		public string Caption
		{
			get => _caption;
			set => SetPropertyValue(ref _caption, value, nameof(Caption));
		}

		public string EntityTypeCaption => ListViewSettings.EntityType?.DisplayName;

		/// <summary>
		/// Not stored yet: it was added or copied in this session.
		/// </summary>
		public bool IsNew
		{
			get => _isNew;
			set => SetPropertyValue(ref _isNew, value, nameof(IsNew), nameof(IsChanged));
		}

		public bool IsPredefined => ListViewSettings.IsPredefined;

		/// <summary>
		/// Set for list views inherited from another entity type.
		/// </summary>
		public bool IsNotCurrentEntityTypeListView => ListViewSettings.EntityType != _entityType;

		public bool IsReadOnly => !_isEditable || IsPredefined;

		public bool IsChanged =>
			IsNew
			|| Caption != ListViewSettings.Caption
			|| (View != null && !_listViewSettingsService.ListViewIsEqual(_savedView, View));

		/// <summary>
		/// Writes the edited caption into the settings; the current view becomes the unchanged
		/// state.
		/// </summary>
		public void FlushChanges()
		{
			ListViewSettings.Caption = Caption;
			_savedView = CopyView();
		}

		private ListView CopyView()
		{
			return View == null ? null : _listViewSettingsService.CopyListView(View, ListViewSettings.EntityType);
		}
	}
}
