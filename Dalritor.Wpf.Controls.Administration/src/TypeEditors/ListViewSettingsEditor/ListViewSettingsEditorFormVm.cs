/*
 * Backs an editor for the settings of a grid list view (`ListView`), including any chain of nested
 * detail views. Each nesting level is another instance of this class, built by a private
 * constructor and shown as a child node in the editor tree. `Reload` builds the grid, column and
 * band view models, the column, band and detail menus, and the preview rows from the `ListView`.
 * Later edits reach `OnStateChanged` through weak events. After a short pause, the root writes
 * every level back into its `ListView` with `FlushChanges` and pushes a copy onto the undo stack
 * if the settings differ. Undo and redo exist only at the root.
 */
using Aspose.Cells;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using IronPython;
using Microsoft.Scripting;
using NLog;
using Dalritor.Common.Resource;
using Dalritor.Core;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;
using FormatConditionBase = Dalritor.Core.DataStruct.ListViews.FormatCondition.FormatConditionBase;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataTree;
using Dalritor.Core.Extensions;
using Dalritor.ExpressionEditor;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor.CalculatedColumnEditor;
using Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor.DetailViewEditor;
using Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor.State;
using StructureMap;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Binding = System.Windows.Data.Binding;
using IContainer = StructureMap.IContainer;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
	/// <summary>
	/// Serves both as the editor's view model and as a tree node. Its children are the
	/// table-details group and, when present, the detail editor one level down. As an
	/// `IWeakEventListener` it receives property changes from the grid, column and band view
	/// models, and collection changes from `ColumnsSource` and `BandsSource`.
	/// </summary>
	public sealed class ListViewSettingsEditorFormVm : ViewModelBase, IWeakEventListener, IWpfTreeNode
	{
		#region Constants

		/// <summary>
		/// Number of preview rows made by each `GenerateTestData` call. A detail level calls it
		/// once per parent row, so with 15 root rows the first detail level holds 15 × 15 = 225
		/// rows.
		/// </summary>
		private const int MAIN_GRID_COUNT = 15;
		/// <summary>
		/// Passed to the constructors of every grid, column and band view model this class creates.
		/// </summary>
		public const int PROPERTY_CHANGED_DELAY_MS = 200;
		/// <summary>
		/// Debounce interval for `OnStateChanged`. Each new change restarts a timer of this length,
		/// so a burst of edits less than 200 ms apart yields a single snapshot.
		/// </summary>
		public const int SAVE_STATE_DELAY_MS = 200;

		#endregion

		#region  Fields

		private readonly IEntityManager _entityManager;
		private readonly IDataStructService _dataStructService;
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IListViewSettingsService _listViewSettingsService;
		private readonly IExpressionEvaluator _expressionEvaluator;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IExpressionConverter _expresionConverter;
		private readonly IExpressionValidator _expressionValidator;
		/// <summary>
		/// Expression context for this level. A detail level chains it to its parent's context. It
		/// is used to convert filters to display text and is handed to the detail view editor
		/// dialog.
		/// </summary>
		private readonly EntityTypeContext _entityTypeContext;

		private GridColumnViewModel _currentColumn;
		/// <summary>
		/// Working copies of the summaries, group summaries and format conditions. `Reload` fills
		/// them from `ListView` and the `Flush*` methods fill them from the `Get*` delegates.
		/// `FlushChanges` writes them back.
		/// </summary>
		private readonly List<ListViewSummary> _summaries = new List<ListViewSummary>();
		private readonly List<ListViewSummary> _groupSummaries = new List<ListViewSummary>();
		private readonly List<FormatConditionBase> _formatConditions = new List<FormatConditionBase>();
		private GridViewViewModel _mainViewViewModel;
		private GridBandViewModel _currentBand;
		/// <summary>
		/// Null for the root editor; `IsRoot` and every root-only branch test this field.
		/// </summary>
		private readonly ListViewSettingsEditorFormVm _parentViewModel;
		private ListViewSettingsEditorFormVm _detailViewModel;
		private readonly GroupNode _bandsGroup;
		private readonly GroupNode _columnsGroup;
		private readonly GroupNode _tableDetailsGroup;
		/// <summary>
		/// Tree children: index 0 is always the table-details group. The `DetailViewModel` setter
		/// adds or removes the detail editor after it.
		/// </summary>
		private readonly ObservableCollection<IWpfTreeNode> _children = new ObservableCollection<IWpfTreeNode>();
		/// <summary>
		/// Context-menu items of this tree node. Only a detail level fills it, with a single
		/// "delete detail view" item.
		/// </summary>
		private readonly List<BarItemViewModel> _commands = new List<BarItemViewModel>();
		private IWpfTreeNode _currentNode;
		private bool _isExpanded;
		private string _caption;
		private bool _columnChooserIsVisible = true;
		/// <summary>
		/// True between `OnReloadStarted` and `OnReloadCompleted`. While set, property
		/// notifications are queued, and both `FlushChanges` and `OnStateChanged` return at once,
		/// so rebuilding the view models never records itself as an edit.
		/// </summary>
		private bool _isReloading;
		/// <summary>
		/// The top of the undo stack is always the last committed state. `Initialize` pushes the
		/// baseline copy, which is why `CanUndo` needs more than one entry.
		/// </summary>
		private readonly Stack<ListViewEditorState> _stateUndo = new Stack<ListViewEditorState>();
		private readonly Stack<ListViewEditorState> _stateRedo = new Stack<ListViewEditorState>();
		/// <summary>
		/// Per-type cache of public instance properties that are both readable and writable, filled
		/// lazily by `CopyProperties`.
		/// </summary>
		private readonly Dictionary<Type, IEnumerable<PropertyInfo>> _propertyInfosCache = new Dictionary<Type, IEnumerable<PropertyInfo>>();
		/// <summary>
		/// Property names raised during a reload, replayed in arrival order once it completes. The
		/// same name may appear more than once.
		/// </summary>
		private readonly Queue<string> _propertyChangedQueue = new Queue<string>();
		/// <summary>
		/// Replaced by a new timer on every `OnStateChanged`. A tick from any older timer is
		/// ignored because it no longer matches this field.
		/// </summary>
		private DispatcherTimer _saveStateTimer = new DispatcherTimer();
		/// <summary>
		/// Captured at construction, so an instance can only be created while `Application.Current`
		/// exists. The save-state timers run on this dispatcher.
		/// </summary>
		private readonly Dispatcher _dispatcher = Application.Current.Dispatcher;
		/// <summary>
		/// Guards the swap of `_saveStateTimer` in `OnStateChanged` against the tick handler that
		/// reads it.
		/// </summary>
		private readonly object _saveStateLock = new object();

		private readonly ImageSource _bandIcon = ImageResourceHelper.GetImage("Image/new_dalritor/Band_16.png", "Dalritor.Common.Resource");
		private readonly ImageSource _columnIcon = ImageResourceHelper.GetImage("Image/new_dalritor/Column_16.png", "Dalritor.Common.Resource");
		private readonly ImageSource _deleteColumnIcon = ImageResourceHelper.GetImage("Image/new_dalritor/ListEditor_del_column_16.png", "Dalritor.Common.Resource");
		private readonly ImageSource _deleteBandIcon = ImageResourceHelper.GetImage("Image/new_dalritor/delete_medium_16.png", "Dalritor.Common.Resource");
		private readonly ImageSource _deleteDetailViewIcon = ImageResourceHelper.GetImage("Image/new_dalritor/ListEditor_del_subtable_16.png", "Dalritor.Common.Resource");

		#endregion

		#region Properties

		/// <summary>
		/// Preview rows shown in the editor's grid. A detail level holds the rows of every parent
		/// row together.
		/// </summary>
		public ObservableCollection<PreviewEntityViewModel> ItemsSource { get; } = new ObservableCollection<PreviewEntityViewModel>();
		public ObservableCollection<GridColumnViewModel> ColumnsSource { get; } = new ObservableCollection<GridColumnViewModel>();
		public ObservableCollection<GridBandViewModel> BandsSource { get; } = new ObservableCollection<GridBandViewModel>();
		public ObservableCollection<BarItemLinkViewModel> ColumnButtonsSource { get; } = new ObservableCollection<BarItemLinkViewModel>();
		public ObservableCollection<BarItemLinkViewModel> BandButtonsSource { get; } = new ObservableCollection<BarItemLinkViewModel>();

		public ImageSource Icon { get; } = ImageResourceHelper.GetImage("Image/new_dalritor/DetailReport_16.png", "Dalritor.Common.Resource");

		public bool CanEdit { get; set; } = true;

		#endregion

		#region Constructors

		/// <summary>
		/// Public entry point for a root editor. It chains to the shared constructor with init set
		/// to false, so the context and preview rows are in place before `Initialize` runs.
		/// </summary>
		public ListViewSettingsEditorFormVm(
			ListView listView,
			EntityType entityType,
			string name,
			IEntityManager entityManager,
			IDataStructService dataStructService,
			IUIApplicationService uiApplicationService,
			IExpressionEditorFactory expressionEditorFactory,
			IListViewSettingsService listViewSettingsService,
			IExpressionEvaluator expressionEvaluator,
			IExpressionParsing expressionParsing,
			IExpressionConverter expresionConverter,
			IExpressionValidator expressionValidator)
			: this(
				listView,
				entityType,
				name,
				false,
				entityManager,
				dataStructService,
				uiApplicationService,
				expressionEditorFactory,
				listViewSettingsService,
				expressionEvaluator,
				expressionParsing,
				expresionConverter,
				expressionValidator
			)
		{
			_entityTypeContext = new EntityTypeContext(EntityType);

			// Must come before `Initialize`: when the loaded view already has a detail view,
			// `Reload` builds the detail editor, and that editor creates its rows per row of this
			// `ItemsSource`.
			ItemsSource.AddRange(GenerateTestData());

			Initialize();
		}

		#endregion

		#region Private Constructors

		/// <summary>
		/// Shared setup for both kinds of level: stores the services, creates the commands and
		/// builds the fixed part of the tree. Both callers in this class pass false for init and
		/// call `Initialize` themselves once their own fields are set.
		/// </summary>
		private ListViewSettingsEditorFormVm(
			ListView listView,
			EntityType entityType,
			string name,
			bool init,
			IEntityManager entityManager,
			IDataStructService dataStructService,
			IUIApplicationService uiApplicationService,
			IExpressionEditorFactory expressionEditorFactory,
			IListViewSettingsService listViewSettingsService,
			IExpressionEvaluator expressionEvaluator,
			IExpressionParsing expressionParsing,
			IExpressionConverter expresionConverter,
			IExpressionValidator expressionValidator)
		{
			_entityManager = entityManager;
			_dataStructService = dataStructService;
			_uiApplicationService = uiApplicationService;
			_expressionEditorFactory = expressionEditorFactory;
			_listViewSettingsService = listViewSettingsService;
			_expressionEvaluator = expressionEvaluator;
			_expressionParsing = expressionParsing;
			_expresionConverter = expresionConverter;
			_expressionValidator = expressionValidator;

			EntityType = entityType;

			// The commands must exist before `Initialize`. Menu items, column view models and the
			// detail menu item created during `Reload` all hold references to them.
			AddColumnCommand = new RelayCommand(DoAddColumn);
			EditCalculatedColumnCommand = new RelayCommand(DoEditCalculatedColumn, CanEditCalculatedColumn);
			DeleteColumnCommand = new RelayCommand(DoDeleteColumn, CanDeleteColumn);
			AddBandCommand = new RelayCommand(DoAddBand);
			DeleteBandCommand = new RelayCommand(DoDeleteBand, CanDeleteBand);
			AddDetailViewCommand = new RelayCommand(DoAddDetailView, CanAddDetailView);
			EditDetailViewCommand = new RelayCommand(DoEditDetailView, CanEditDetailView);
			DeleteDetailViewCommand = new RelayCommand(DoDeleteDetailView, CanDeleteDetailView);

			UndoCommand = new RelayCommand(Undo, CanUndo);
			RedoCommand = new RelayCommand(Redo, CanRedo);

			// Tree shape: this editor, then the table-details group, then the bands and columns
			// groups, then each band or column view model. The `CurrentNode` setter relies on this
			// depth of three when it walks back up from a column or band.
			_bandsGroup = GroupNode.CreateBandsGroup();
			_bandsGroup.Children = BandsSource;

			_columnsGroup = GroupNode.CreateColumnsGroup();
			_columnsGroup.Children = ColumnsSource;

			_tableDetailsGroup = GroupNode.CreateTableDetailsGroup();
			_tableDetailsGroup.Children = new ObservableCollection<IWpfTreeNode> { _bandsGroup, _columnsGroup };
			_tableDetailsGroup.ParentNode = this;
			_bandsGroup.ParentNode = _columnsGroup.ParentNode = _tableDetailsGroup;

			_children.Insert(0, _tableDetailsGroup);

			Name = name;

			ListView = listView;
			// Only the root exposes `Roots` for binding the tree; a detail level leaves it null.
			if (IsRoot)
			{
				Roots = new ObservableCollection<IWpfTreeNode> {this};
			}

			if (init)
			{
				Initialize();
			}
		}

		/// <summary>
		/// Builds the detail editor one level below parent. The entity type comes from the detail
		/// view itself, and the depth, caption and preview rows are derived from the parent.
		/// </summary>
		private ListViewSettingsEditorFormVm(
			ListViewSettingsEditorFormVm parent,
			DetailListView detailView,
			string name,
			IEntityManager entityManager,
			IDataStructService dataStructService,
			IUIApplicationService uiApplicationService,
			IExpressionEditorFactory expressionEditorFactory,
			IListViewSettingsService listViewSettingsService,
			IExpressionEvaluator expressionEvaluator,
			IExpressionParsing expressionParsing,
			IExpressionConverter expresionConverter,
			IExpressionValidator expressionValidator)
			: this(
				detailView,
				detailView.EntityType,
				name,
				false,
				entityManager,
				dataStructService,
				uiApplicationService,
				expressionEditorFactory,
				listViewSettingsService,
				expressionEvaluator,
				expressionParsing,
				expresionConverter,
				expressionValidator
			)
		{
			_parentViewModel = parent;

			_entityTypeContext = new EntityTypeContext(EntityType, _parentViewModel._entityTypeContext);

			// The root's depth is the default 0, so the first detail level is 1 and the next is 2.
			// When the detail view has no caption, the resource format receives this depth, and
			// the result is stored back into the detail view.
			DetailDepth = parent.DetailDepth + 1;
			if (detailView.Caption == null)
			{
				detailView.Caption = String.Format(Resources.ListViewFormsEditorForm_DetailViewCaption, DetailDepth);
			}
			Caption = detailView.Caption;

			// For each parent row, a fresh set of 15 rows is generated. They are added to this
			// level's `ItemsSource` and also become that parent row's `DetailCollection`, so the
			// preview shows nested rows under every parent row.
			foreach (var parentEntity in parent.ItemsSource)
			{
				var children = GenerateTestData().ToArray();
				ItemsSource.AddRange(children);

				parentEntity.DetailCollection = new ObservableCollection<EntityViewModel>();
				parentEntity.DetailCollection.Clear();
				parentEntity.DetailCollection.AddRange(children);
			}

			// Runs after `_parentViewModel` is set, so `Initialize` sees a non-root level. It adds
			// the delete item and hides the column chooser.
			Initialize();
		}

		#endregion

		#region Overrides

		/// <summary>
		/// While a reload is running, notifications are held back and raised later by
		/// `OnReloadCompleted`, once the view models are consistent again.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName)
		{
			if (_isReloading)
			{
				_propertyChangedQueue.Enqueue(propertyName);
				return;
			}
			base.OnPropertyChanged(propertyName);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Order matters: `Reload` builds everything from `ListView` first, and only then does the
		/// root copy `ListView` as the undo baseline. A later `SaveCurrentState` compares against
		/// that copy.
		/// </summary>
		private void Initialize()
		{
			if (_parentViewModel != null)
			{
				// The delete item uses the parent's `DeleteDetailViewCommand`, so choosing it on
				// this node removes this level from its parent.
				_commands.Add(CreateDeleteDetailBarItemVm(_parentViewModel.DeleteDetailViewCommand));
			}
			if (IsRoot)
			{
				IsExpanded = _tableDetailsGroup.IsExpanded = _columnsGroup.IsExpanded = true;
			}

			Reload();

			if (IsRoot)
			{
				var source = _listViewSettingsService.CopyListView(ListView, EntityType);
				PushStateUndo(new ListViewEditorState(source, DateTime.Now));
			}
			else
			{
				ColumnChooserIsVisible = false;
			}
		}

		/// <summary>
		/// Rebuilds every view model, menu and tree child of this level from `ListView`.
		/// `Initialize` calls it, and so does `LoadState` for undo and redo. A detail editor below
		/// is recreated from scratch, which runs its own `Reload` inside this one.
		/// </summary>
		private void Reload()
		{
			OnReloadStarted(EventArgs.Empty);

			try
			{
				// Listeners are detached from the old grid view model and collections before the
				// rebuild. They are attached again at the end, so the clearing and refilling below
				// raises no collection-changed handling.
				PropertyChangedEventManager.RemoveListener(MainViewViewModel, this, String.Empty);
				CollectionChangedEventManager.RemoveListener(ColumnsSource, this);
				CollectionChangedEventManager.RemoveListener(BandsSource, this);

				MainViewViewModel = CreateGridViewViewModel(ListView, Name);

				// The detail menu list is created once at the root and shared by reference with
				// every detail level. A root reload empties it so each level can insert its item
				// again.
				if (DetailButtonsSource == null)
				{
					DetailButtonsSource = _parentViewModel == null
						? new ObservableCollection<BarCheckItemLinkViewModel>()
						: _parentViewModel.DetailButtonsSource;
				}
				else if (IsRoot)
				{
					DetailButtonsSource.Clear();
				}

				// Builds the detail editor recursively. Its own `Reload` inserts its menu item
				// into the shared list before this level inserts its own.
				if (ListView.DetailView != null)
				{
					CreateDetailViewModel(ListView.DetailView);
				}
				else
				{
					DetailViewModel = null;
				}

				// Bands are added level by level: first those without a parent band, then the
				// children of the previous level. This puts every parent before its children. For
				// example, A (top), B (under A), C (under B) gives A, B, C. A band whose
				// `ParentBandId` names no band is never added.
				BandsSource.Clear();
				if (ListView.Bands.Any())
				{
					var bands = ListView.Bands.Where(b => String.IsNullOrEmpty(b.ParentBandId)).ToList();
					while (bands.Any())
					{
						BandsSource.AddRange(bands.Select(CreateGridBandViewModel));
						var parentBands = bands.ToArray();
						bands.Clear();
						bands.AddRange(ListView.Bands.Where(b => parentBands.Any(pb => pb.Id == b.ParentBandId)));
					}
				}

				ColumnsSource.Clear();
				// Columns keep the order of `ListView.Properties`.
				ColumnsSource.AddRange(ListView.Properties.Select(CreateGridColumnViewModel));

				_summaries.Clear();
				_summaries.AddRange(ListView.Summaries);

				_groupSummaries.Clear();
				_groupSummaries.AddRange(ListView.GroupSummaries);

				_formatConditions.Clear();
				_formatConditions.AddRange(ListView.FormatConditions);

				// Offers as parent-field candidates those properties whose type is the entity type
				// or one of the types `GetBaseTypesAndSelf` returns for it. They are added to the
				// freshly created grid view model.
				var baseTypes = EntityType.GetBaseTypesAndSelf(true);

				MainViewViewModel.ParentPropertiesSource.AddRange(EntityType.GetProperties(true,
					prop => baseTypes.Contains(prop.PropertyType)));

				ColumnButtonsSource.Clear();

				// The column menu is laid out in a fixed order. First comes the "add calculated
				// column" item, then one checked item per calculated column, then a separator,
				// then the property tree. `DoAddCalculatedColumn` inserts before the separator to
				// keep this layout.
				var calculatedItem = new BarItemLinkViewModel
				{
					Command = new RelayCommand(DoAddCalculatedColumn),
					Tag = String.Empty,
					Content = Resources.AddMenuItem_CalculatedColumn,
					IsEnabled = true,
					HasSubItems = false
				};
				calculatedItem.CommandParameter = calculatedItem;
				ColumnButtonsSource.Add(calculatedItem);
				ColumnsSource.Where(c => c.IsCalculated).ForEach(c =>
				{
					ColumnButtonsSource.Add(CreateCalculatedColumnBarItemVm(c));
				});
				ColumnButtonsSource.Add(new BarItemLinkViewModel { IsSeparator = true });

				ColumnButtonsSource.AddRange(BuildMenuLevel(EntityType, String.Empty));

				// The band menu is laid out the same way: the add item, then one checked item per
				// band, with each item's Tag holding the band Id.
				BandButtonsSource.Clear();

				var addBandItem = new BarItemLinkViewModel
				{
					Command = AddBandCommand,
					Tag = String.Empty,
					Content = Resources.ListViewSettingsEditorForm_AddBand,
					IsEnabled = true,
					HasSubItems = false
				};
				addBandItem.CommandParameter = addBandItem;
				BandButtonsSource.Add(addBandItem);
				BandsSource.ForEach(b =>
				{
					BandButtonsSource.Add(CreateBandBarItemVm(b));
				});

				// Looks up the item tagged with this level's own depth, which the parent level
				// owns, and places this level's item right after it. On the first root build no
				// item carries Tag 0, giving the fallback -1 and index 0. Inner levels insert
				// first, so nesting depths 1, 2, 3 end up in that order.
				var i = DetailButtonsSource.IndexOf(b => (int)b.Tag == DetailDepth, -1);
				DetailButtonsSource.Insert(i + 1, CreateDetailBarItemVm());

				PropertyChangedEventManager.AddListener(MainViewViewModel, this, String.Empty);
				CollectionChangedEventManager.AddListener(ColumnsSource, this);
				CollectionChangedEventManager.AddListener(BandsSource, this);

				// Selecting this node itself. The setter's walk up the parent chain does nothing
				// for an editor node that is not a column or band.
				CurrentNode = this;
			}
			finally
			{
				// Runs even if the rebuild throws, so the reload flag is always cleared and the
				// queued notifications are always replayed.
				OnReloadCompleted(EventArgs.Empty);
			}
		}

		public event EventHandler ReloadStarted;
		public event EventHandler ReloadCompleted;

		private void OnReloadStarted(EventArgs args)
		{
			_isReloading = true;
			ReloadStarted?.Invoke(this, args);
		}

		private void OnReloadCompleted(EventArgs args)
		{
			_isReloading = false;
			ReloadCompleted?.Invoke(this, args);
			// `_isReloading` is already false, so each dequeued name goes straight to the base
			// implementation.
			while (_propertyChangedQueue.Count > 0)
			{
				OnPropertyChanged(_propertyChangedQueue.Dequeue());
			}
		}

		#endregion

		#region Implementation of ITreeNode

		/// <summary>
		/// The grid view model of this level is what the tree exposes as the node's object.
		/// </summary>
		public object LinkedObject => MainViewViewModel;

		public ITreeNode ParentNode => _parentViewModel;

		public bool HasChildren => Children.Any();

		public IEnumerable<ITreeNode> Children => _children;

		public IEnumerable<BarItemViewModel> Commands => _commands;

		public string Caption
		{
			get { return _caption; }
			set { SetPropertyValue(ref _caption, value, nameof(Caption)); }
		}

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set { SetPropertyValue(ref _isExpanded, value, nameof(IsExpanded)); }
		}

		#endregion

		#region Implementation of IWpfTreeNode

		public string Name { get; }

		public ObservableCollection<IWpfTreeNode> Roots { get; }

		/// <summary>
		/// When a column or band node is selected, the setter walks three levels up (item, then
		/// group, then table-details group, then owning editor). It sets that editor's
		/// `CurrentColumn` or `CurrentBand`, and that editor may be a detail level rather than this
		/// instance. For other nodes the walk ends before an editor, or finds one but does nothing.
		/// </summary>
		public IWpfTreeNode CurrentNode
		{
			get { return _currentNode; }
			set
			{
				if (!SetPropertyValue(ref _currentNode, value, nameof(CurrentNode)))
					return;
				if (!((value?.ParentNode?.ParentNode?.ParentNode) is ListViewSettingsEditorFormVm parent))
					return;
				if (value is GridColumnViewModel columnVm)
				{
					parent.CurrentColumn = columnVm;
				}
				if (value is GridBandViewModel bandVm)
				{
					parent.CurrentBand = bandVm;
				}
			}
		}

		#endregion

		#region Properties

		public EntityType EntityType { get; }

		public bool IsRoot => _parentViewModel == null;

		public int DetailDepth { get; }

		public ListView ListView { get; }

		public GridViewViewModel MainViewViewModel
		{
			get { return _mainViewViewModel; }
			// Also raises `LinkedObject`, since that property returns this value.
			private set { SetPropertyValue(ref _mainViewViewModel, value, nameof(MainViewViewModel), nameof(LinkedObject)); }
		}

		public GridColumnViewModel CurrentColumn
		{
			get { return _currentColumn; }
			set
			{
				// Command availability is refreshed even when the value did not change, because
				// the delete and edit commands depend on this column.
				SetPropertyValue(ref _currentColumn, value, nameof(CurrentColumn));
				DeleteColumnCommand.OnCanExecuteChanged();
				EditCalculatedColumnCommand.OnCanExecuteChanged();
			}
		}

		public bool ColumnChooserIsVisible
		{
			get { return _columnChooserIsVisible; }
			set { SetPropertyValue(ref _columnChooserIsVisible, value, nameof(ColumnChooserIsVisible)); }
		}

		public GridBandViewModel CurrentBand
		{
			get { return _currentBand; }
			set
			{
				SetPropertyValue(ref _currentBand, value, nameof(CurrentBand));
				DeleteBandCommand.OnCanExecuteChanged();
			}
		}

		/// <summary>
		/// Shared by all levels of one editor. Each item's Tag is the integer depth of the detail
		/// view it adds or removes.
		/// </summary>
		public ObservableCollection<BarCheckItemLinkViewModel> DetailButtonsSource { get; private set; }

		/// <summary>
		/// Keeps the tree in step: the old detail editor is removed from `_children` and the new
		/// one appended. The add and delete detail commands are then re-queried. An unchanged value
		/// returns early and skips all of this.
		/// </summary>
		public ListViewSettingsEditorFormVm DetailViewModel
		{
			get { return _detailViewModel; }
			private set
			{
				var oldValue = _detailViewModel;
				if (!SetPropertyValue(ref _detailViewModel, value, nameof(DetailViewModel)))
				{
					return;
				}
				if (oldValue != null)
				{
					_children.Remove(oldValue);
				}
				if (value != null)
				{
					_children.Add(value);
				}
				AddDetailViewCommand.OnCanExecuteChanged();
				DeleteDetailViewCommand.OnCanExecuteChanged();
			}
		}

		/// <summary>
		/// Lists the sorted columns in `SortIndex` order, each as the column caption, a dash, a
		/// localized direction and a semicolon. For example, Name ascending (index 0) and Date
		/// descending (index 1) give "Name-asc;Date-desc;" with the localized words. The result is
		/// empty when no column is sorted.
		/// </summary>
		public string SortOrder
		{
			get
			{
				var items = ColumnsSource.Where(c => c.SortOrder != ColumnSortOrder.None);

				var sortOrder = new StringBuilder();
				foreach (var item in items.OrderBy(sp => sp.SortIndex))
				{
					sortOrder.Append(item.Caption);
					sortOrder.Append("-");
					sortOrder.Append(item.SortOrder == ColumnSortOrder.Descending ? Dalritor.Common.Resource.Properties.Resources.Sort_DirectionDescending : Dalritor.Common.Resource.Properties.Resources.Sort_DirectionAscending);
					sortOrder.Append(";");
				}
				return sortOrder.ToString();
			}
		}

		#endregion

		#region Public Methods

		public void OnSortOrderChanged()
		{
			// Raises the change on the grid view model, not on this instance, which is where the
			// name is sent.
			MainViewViewModel?.FirePropertyChanged(nameof(SortOrder));
		}

		#endregion

		#region Public Events

		/// <summary>
		/// Raised after each debounced save-state tick. A detail level raises its own `Changed`
		/// even though it hands the snapshot to its parent.
		/// </summary>
		public event EventHandler Changed;

		#endregion

		#region Implementation of IWeakEventListener

		/// <summary>
		/// Routes by manager type and then by sender. Matching uses the exact runtime type, so
		/// subclasses of the column or band view models fall through and the method returns false.
		/// </summary>
		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType == typeof(CollectionChangedEventManager))
			{
				ListViewOnCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
				return true;
			}
			if (managerType == typeof(PropertyChangedEventManager))
			{
				if (sender == MainViewViewModel)
				{
					MainViewViewModelOnPropertyChanged(sender, (PropertyChangedEventArgs)e);
					return true;
				}
				if (sender.GetType() == typeof(GridColumnViewModel))
				{
					ColumnViewModelOnPropertyChanged(sender, (PropertyChangedEventArgs)e);
					return true;
				}
				if (sender.GetType() == typeof(GridBandViewModel))
				{
					BandViewModelOnPropertyChanged(sender, (PropertyChangedEventArgs)e);
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Any add, remove or move in the column or band collections counts as an edit.
		/// </summary>
		private void ListViewOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			OnStateChanged();
		}

		/// <summary>
		/// `IsTableView` decides whether a detail view may be added, so the command is re-queried.
		/// Caption is copied to the tree node and to the parent's menu item for this level. Every
		/// property change, listed or not, then records a state change.
		/// </summary>
		private void MainViewViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(GridViewViewModel.IsTableView):
					AddDetailViewCommand.OnCanExecuteChanged();
					break;
				case nameof(GridViewViewModel.Caption):
					Caption = MainViewViewModel.Caption;
					if (_parentViewModel != null)
					{
						// The parent looks up the item tagged with its depth plus one, which is
						// this level's depth.
						_parentViewModel.GetDetailViewBarItemVm().Content = MainViewViewModel.Caption;
					}
					break;
			}
			OnStateChanged();
		}

		private void ColumnViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// Only calculated columns show their header in the menu. Property items keep the
				// property caption, so their header change does not touch the menu.
				case nameof(GridColumnViewModel.Header):
					var columnVm = (GridColumnViewModel)sender;
					var bItem = GetColumnBarItemVmByPropertyName(columnVm.FieldName);
					if (bItem != null && columnVm.IsCalculated)
					{
						bItem.Content = columnVm.Header;
					}
					break;
			}

			OnStateChanged();
		}

		private void BandViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				// Band menu items carry the band Id as Tag, so the matching item's text follows
				// the band header.
				case nameof(GridBandViewModel.Header):
					var bandVm = (GridBandViewModel)sender;
					var bItem = BandButtonsSource.FirstOrDefault(b => (string)b.Tag == bandVm.Id);
					if (bItem != null)
					{
						bItem.Content = bandVm.Header;
					}
					break;
			}

			OnStateChanged();
		}

		/// <summary>
		/// Writes this level's view models back into `ListView` and then recurses into the detail
		/// editor. It does nothing during a reload, when the view models may be half built. Each
		/// enum conversion here is the reverse of the one in `CreateGridViewViewModel`.
		/// </summary>
		private void FlushChanges()
		{
			if (_isReloading)
			{
				return;
			}

			ListView.ViewType = MainViewViewModel.ViewType;
			ListView.ShowChildTypes = MainViewViewModel.ShowChildTypes;
			ListView.ShowSpecificChildTypes = MainViewViewModel.ShowSpecificChildTypes;
			ListView.UseForAllChildTypes = MainViewViewModel.UseForAllChildTypes;
			ListView.UseForChildTypes = MainViewViewModel.UseForChildTypes;

			ListView.AllowResizing = MainViewViewModel.AllowResizing;
			ListView.AllowColumnMoving = MainViewViewModel.AllowColumnMoving;
			ListView.AutoWidth = MainViewViewModel.AutoWidth;
			ListView.AllowBestFit = MainViewViewModel.AllowBestFit;
			ListView.BestFitArea = MainViewViewModel.BestFitArea.ToBestFitArea();
			ListView.BestFitMode = MainViewViewModel.BestFitMode.ToBestFitMode();

			ListView.ApplyBestFit = MainViewViewModel.ApplyBestFit;
			ListView.ShowColumnHeaders = MainViewViewModel.ShowColumnHeaders;
			ListView.AllowChangeColumnParent = MainViewViewModel.AllowChangeColumnParent;
			ListView.AllowChangeBandParent = MainViewViewModel.AllowChangeBandParent;
			ListView.AllowBandMoving = MainViewViewModel.AllowBandMoving;
			ListView.AllowBandResizing = MainViewViewModel.AllowBandResizing;
			ListView.ShowBandsPanel = MainViewViewModel.ShowBandsPanel;
			ListView.AllowMoveColumnToDropArea = MainViewViewModel.AllowMoveColumnToDropArea;
			ListView.ShowNodeImages = MainViewViewModel.ShowNodeImages;

			ListView.ShowTotalSummary = MainViewViewModel.ShowTotalSummary;
			ListView.ShowFixedTotalSummary = MainViewViewModel.ShowFixedTotalSummary;
			ListView.GroupSummaryDisplayMode = MainViewViewModel.GroupSummaryDisplayMode.ToDalritorGroupSummaryDisplayMode();
			ListView.ShowGroupFooters = MainViewViewModel.ShowGroupFooters;
			ListView.ShowGroupedColumns = MainViewViewModel.ShowGroupedColumns;
			ListView.AllowPartialGrouping = MainViewViewModel.AllowPartialGrouping;
			ListView.AllowGrouping = MainViewViewModel.AllowGrouping;
			ListView.ShowGroupPanel = MainViewViewModel.ShowGroupPanel;
			ListView.AllowFixedGroups = MainViewViewModel.AllowFixedGroups.ToBoolean();

			ListView.ShowFilterPanelMode = MainViewViewModel.ShowFilterPanelMode.ToShowFilterPanelMode();
			ListView.ShowAutoFilterRow = MainViewViewModel.ShowAutoFilterRow;
			ListView.AllowColumnFiltering = MainViewViewModel.AllowColumnFiltering;
			ListView.AllowFilterEditor = MainViewViewModel.AllowFilterEditor;
			ListView.FilterMode = (int)MainViewViewModel.FilterMode;
			ListView.ExpandNodesOnFiltering = MainViewViewModel.ExpandNodesOnFiltering;
			ListView.ShowSearchPanelMode = MainViewViewModel.ShowSearchPanelMode.ToShowSearchPanelMode();
			ListView.SearchPanelFindMode = MainViewViewModel.SearchPanelFindMode.ToFindMode();
			ListView.AllowSorting = MainViewViewModel.AllowSorting;

			ListView.AllowConditionalFormattingMenu = MainViewViewModel.AllowConditionalFormattingMenu;
			ListView.AllowConditionalFormattingManager = MainViewViewModel.AllowConditionalFormattingManager;
			ListView.AllowCellMerge = MainViewViewModel.AllowCellMerge;

			// The grid view model shows no limit as 0. For example, 0 or -3 is saved as null, and
			// `CreateGridViewViewModel` reads null back as 0.
			ListView.MaxRowNumber = MainViewViewModel.MaxRowNumber <= 0 ? (int?)null : MainViewViewModel.MaxRowNumber;
			ListView.ShowDataNavigator = MainViewViewModel.ShowDataNavigator;
			ListView.ShowCheckboxes = MainViewViewModel.ShowCheckboxes;
			ListView.ShowRowNumbers = MainViewViewModel.ShowRowNumbers;
			ListView.ParentPropertyName = MainViewViewModel.ParentField;
			ListView.ParentPropertyInfo = !MainViewViewModel.ParentField.IsNullOrEmpty()
				? new CombinedEntityPropertyInfo(EntityType, MainViewViewModel.ParentField)
				: null;

			// Bands and columns are saved in the order of their view model collections.
			ListView.Bands.Clear();
			ListView.Bands.AddRange(BandsSource.Select(CreateListViewSettingsBand));
			ListView.Properties.Clear();
			// A column whose conversion throws is left out of the saved list instead of stopping
			// the whole flush.
			ListView.Properties.AddRange(ColumnsSource.Select(it =>
				{
					try { return CreateListViewSettingsProperty(it); }
					catch (Exception) { return null; }
				})
				.Where(it => it != null));
			ListView.Summaries.Clear();
			ListView.Summaries.AddRange(_summaries);
			ListView.GroupSummaries.Clear();
			ListView.GroupSummaries.AddRange(_groupSummaries);
			ListView.FormatConditions.Clear();
			ListView.FormatConditions.AddRange(_formatConditions);

			// Only a detail view carries its own caption and filter.
			if (!IsRoot)
			{
				var listView = (DetailListView)ListView;
				listView.Caption = MainViewViewModel.Caption;
				listView.Filter = MainViewViewModel.Filter;
			}

			// The child's `ListView` is the `DetailListView` object it was built from, so after
			// its flush this level points at the same, now updated, object.
			if (DetailViewModel != null)
			{
				DetailViewModel.FlushChanges();
				ListView.DetailView = DetailViewModel.ListView as DetailListView;
			}
			else
			{
				ListView.DetailView = null;
			}
		}

		#endregion

		#region Public Properties

		public IEnumerable<ListViewSummary> Summaries => _summaries;
		public IEnumerable<ListViewSummary> GroupSummaries => _groupSummaries;

		public IEnumerable<FormatConditionBase> FormatConditions => _formatConditions;

		#endregion

		#region Public Methods

		/// <summary>
		/// Delegates set from outside this class to read the summaries and conditions currently
		/// edited in the grid. When one is null, the matching `Update` call does nothing.
		/// </summary>
		public Func<IEnumerable<ListViewSummary>> GetSummaries;
		public Func<IEnumerable<ListViewSummary>> GetGroupSummaries;
		public Func<IEnumerable<FormatConditionBase>> GetFormatConditions;

		/// <summary>
		/// Records a state change only when `FlushSummaries` reports that the delegate was set.
		/// </summary>
		public void UpdateSummaries()
		{
			if (FlushSummaries())
			{
				OnStateChanged();
			}
		}
		private bool FlushSummaries()
		{
			if (GetSummaries != null)
			{
				// The list is cleared on the calling thread, and the getter then runs on the UI
				// thread through `SafeInvoke`.
				_summaries.Clear();
				SafeInvoke(() => { _summaries.AddRange(GetSummaries()); });
				return true;
			}

			return false;
		}

		public void UpdateGroupSummaries()
		{
			if (FlushGroupSummaries())
			{
				OnStateChanged();
			}
		}
		private bool FlushGroupSummaries()
		{
			if (GetGroupSummaries != null)
			{
				_groupSummaries.Clear();
				SafeInvoke(() => { _groupSummaries.AddRange(GetGroupSummaries()); });
				return true;
			}

			return false;
		}

		public void UpdateFormatConditions()
		{
			if (FlushFormatConditions())
			{
				OnStateChanged();
			}
		}
		private bool FlushFormatConditions()
		{
			if (GetFormatConditions != null)
			{
				_formatConditions.Clear();
				SafeInvoke(() => { _formatConditions.AddRange(GetFormatConditions()); });
				return true;
			}

			return false;
		}

		/// <summary>
		/// Runs the action directly on the UI thread, or else blocks on `Dispatcher.Invoke` until
		/// it has run there.
		/// </summary>
		private static void SafeInvoke(Action action)
		{
			var dispatcher = Application.Current.Dispatcher;
			if (dispatcher.CheckAccess())
			{
				action();
			}
			else
			{
				dispatcher.Invoke(action);
			}
		}

		#endregion

		#region Commands

		#region  AddColumnCommand

		public RelayCommand AddColumnCommand { get; }

		/// <summary>
		/// Handles checking a property in the column menu. The parameter is the menu item itself:
		/// its Tag is the dotted property path and its Content becomes the header. An empty path,
		/// or a path that already has a column, returns without change.
		/// </summary>
		private void DoAddColumn(object parameter)
		{
			var barItemLinkViewModel = parameter as BarItemLinkViewModel;
			var propertyName = barItemLinkViewModel?.Tag as string;
			if (String.IsNullOrEmpty(propertyName))
				return;
			if (ColumnsSource.Any(col => col.FieldName == propertyName))
				return;

			var columnVm = CreateGridColumnViewModel(_listViewSettingsService.CreateDefaultProperty(EntityType, propertyName));
			columnVm.Header = barItemLinkViewModel.Content;
			columnVm.Visible = true;
			// Appends after the highest visible index. For example, existing indexes 0, 1 and 4
			// give 5, and with no columns the new column gets 0.
			columnVm.VisibleIndex = ColumnsSource.Any() ? ColumnsSource.Max(c => c.VisibleIndex) + 1 : 0;
			columnVm.ParentBandId = GetBandForNewColumn()?.Id;
			// With `AutoWidth` on, the new column takes the width of the narrowest existing
			// column.
			if (MainViewViewModel.AutoWidth && ColumnsSource.Any())
			{
				columnVm.Width = ColumnsSource.Min(c => c.Width);
			}
			// Adding to `ColumnsSource` raises collection-changed, which records the edit, so no
			// explicit `OnStateChanged` is needed here.
			ColumnsSource.Add(columnVm);
			CurrentNode = columnVm;
		}

		#endregion

		#region DoAddCalculatedColumn

		/// <summary>
		/// Opens the calculated-column dialog and adds a column only when it returns true. The
		/// column Id is an escaped new GUID, which also serves as its `FieldName` and as its menu
		/// item's Tag.
		/// </summary>
		private void DoAddCalculatedColumn()
		{
			var editor = new CalculatedColumnEditorFormVm(EntityType, _dataStructService, _expressionEditorFactory, _expressionParsing, _expresionConverter, _expressionValidator);
			var editorWin = new CalculatedColumnEditorForm { DataContext = editor };
			if (!(_uiApplicationService.ShowWpfDialog(editorWin) ?? false))
				return;

			var columnId = Controls.Helpers.ControlHelper.EscapeControlId(Guid.NewGuid().ToString());
			var columnVm = CreateGridColumnViewModel(_listViewSettingsService.CreateDefaultCalculatedProperty(columnId, editor.Expression, editor.ResultType));
			columnVm.Header = editor.Caption;
			columnVm.Visible = true;
			columnVm.VisibleIndex = ColumnsSource.Any() ? ColumnsSource.Max(c => c.VisibleIndex) + 1 : 0;
			columnVm.ParentBandId = GetBandForNewColumn()?.Id;
			ColumnsSource.Add(columnVm);
			var bItem = CreateCalculatedColumnBarItemVm(columnVm);
			// Inserts the new item just before the separator, after any existing calculated-column
			// items. If no separator is found, the fallback passed here is 0.
			var i = ColumnButtonsSource.IndexOf(b => b.IsSeparator, 0);
			ColumnButtonsSource.Insert(i, bItem);

			CurrentNode = columnVm;
		}

		#endregion

		#region EditCalculatedColumnCommand

		public RelayCommand EditCalculatedColumnCommand { get; set; }

		/// <summary>
		/// Edits the current calculated column in the same dialog, prefilled with its header and
		/// expression. `ResultType` is preselected from the dialog's list and is null when the
		/// column's type is not in it.
		/// </summary>
		private void DoEditCalculatedColumn()
		{
			if (!CanEditCalculatedColumn())
				return;

			var column = CurrentColumn;
			var editor = new CalculatedColumnEditorFormVm(EntityType, _dataStructService, _expressionEditorFactory, _expressionParsing, _expresionConverter, _expressionValidator)
			{
				Caption = column.Header,
				ExpressionSystemText = column.CalcExpression.ToString()
			};
			editor.ResultType = editor.EntityTypesSource.FirstOrDefault(et => et == column.DataType);
			var editorWin = new CalculatedColumnEditorForm { DataContext = editor };
			if (_uiApplicationService.ShowWpfDialog(editorWin) ?? false)
			{
				column.Header = editor.Caption;
				column.CalcExpression = editor.Expression;
				// The display text is rebuilt with a new root context for this entity type, not
				// with `_entityTypeContext`.
				column.CalcExpressionText = _expresionConverter.ExpressionSystemToDisplay(editor.Expression, new EntityTypeContext(EntityType));
				column.DataType = editor.ResultType;
			}

			// Called even when the dialog is cancelled. `SaveCurrentState` pushes a snapshot only
			// when `ListViewIsEqual` reports a difference.
			OnStateChanged();
		}

		private bool CanEditCalculatedColumn()
		{
			return CurrentColumn != null && CurrentColumn.IsCalculated;
		}

		#endregion

		#region DeleteColumnCommand

		public RelayCommand DeleteColumnCommand { get; }

		/// <summary>
		/// Reached by unchecking a column menu item or through a column's context-menu delete item.
		/// Both pass themselves as parameter with the field name as Tag.
		/// </summary>
		private void DoDeleteColumn(object param)
		{
			var item = param as BarItemViewModel;
			var propertyName = item?.Tag as string;
			if (String.IsNullOrEmpty(propertyName))
				return;
			var column = ColumnsSource.FirstOrDefault(col => col.FieldName == propertyName);
			if (column == null)
				return;

			// On cancel, a check-box menu item is checked again, because the user had already
			// unchecked it to get here. A plain context-menu item has nothing to restore.
			if (!_uiApplicationService.ShowRemovalConfirmation(column.Header ?? String.Empty, Resources.Column_Accusative))
			{
				(param as BarCheckItemLinkViewModel)?.SetIsChecked(true);
				return;
			}

			ColumnsSource.Remove(column);
			// When columns remain but none is visible after the removal, the first one is made
			// visible so the grid keeps at least one shown column.
			if (ColumnsSource.Any())
			{
				if (!ColumnsSource.Any(c => c.Visible))
				{
					ColumnsSource.First().Visible = true;
				}
			}

			// A calculated column's menu item exists only for that column, so it is removed. A
			// property column's item stays in the tree and is just unchecked.
			if (column.IsCalculated)
			{
				ColumnButtonsSource.RemoveWhere(c => (string)c.Tag == column.FieldName);
			}
			else
			{
				GetColumnBarItemVmByPropertyName(column.FieldName)?.SetIsChecked(false);
			}
		}

		/// <summary>
		/// Availability depends only on a parameter being present, not on `CurrentColumn`.
		/// </summary>
		private bool CanDeleteColumn(object param)
		{
			return param != null;
		}

		#endregion

		#region AddBandCommand

		public RelayCommand AddBandCommand { get; }

		/// <summary>
		/// Creates a top-level band named with the next number: with two bands, the new header ends
		/// in 3. It is visible only when no existing band is visible. The listener is attached by
		/// hand because this path does not use `CreateGridBandViewModel`.
		/// </summary>
		private void DoAddBand()
		{
			var bandVm = new GridBandViewModel(PROPERTY_CHANGED_DELAY_MS)
			{
				Id = Controls.Helpers.ControlHelper.EscapeControlId(Guid.NewGuid().ToString()),
				Header = $"Полоса {BandsSource.Count + 1}",
				Visible = !BandsSource.Any(c => c.Visible),
				ParentNode = _bandsGroup,
				Icon = _bandIcon
			};
			bandVm.Commands = new BarItemViewModel[]
			{
				CreateDeleteBandBarItemVm(bandVm)
			};
			PropertyChangedEventManager.AddListener(bandVm, this, String.Empty);

			// With `AutoWidth` on, the band takes the width of the narrowest column.
			if (MainViewViewModel.AutoWidth && ColumnsSource.Any())
			{
				bandVm.Width = ColumnsSource.Min(c => c.Width);
			}
			BandsSource.Add(bandVm);
			var bItem = CreateBandBarItemVm(bandVm);
			BandButtonsSource.Add(bItem);

			CurrentNode = bandVm;
		}

		#endregion

		#region DeleteBandCommand

		public RelayCommand DeleteBandCommand { get; }

		/// <summary>
		/// Reached by unchecking a band menu item or through a band's context-menu delete item.
		/// Both carry the band Id as Tag. On cancel, a check-box item is checked again.
		/// </summary>
		private void DoDeleteBand(object param)
		{
			var item = param as BarItemViewModel;
			var bandId = item?.Tag as string;
			if (String.IsNullOrEmpty(bandId))
				return;
			var bandVm = BandsSource.FirstOrDefault(b => b.Id == bandId);
			if (bandVm == null)
				return;

			if (!_uiApplicationService.ShowRemovalConfirmation(bandVm.Header ?? String.Empty, Resources.Band_Accusative, null,
				Resources.ListViewSettingsEditorForm_DeleteBandAdditional))
			{
				(param as BarCheckItemLinkViewModel)?.SetIsChecked(true);
				return;
			}

			BandsSource.Remove(bandVm);
			// As the grid moves them: bands nested in the deleted band go to the top level, and its
			// columns into the leftmost deepest band, or are detached when no bands remain.
			BandsSource.Where(b => b.ParentBandId == bandVm.Id).ForEach(b => { b.ParentBandId = null; });
			// Computed after the removal and after the nested bands are promoted, so the target
			// band can never be the deleted one.
			var newBandId = GetBandForNewColumn()?.Id;
			ColumnsSource.Where(c => c.ParentBandId == bandVm.Id).ForEach(c => { c.ParentBandId = newBandId; });
			BandButtonsSource.RemoveWhere(c => (string)c.Tag == bandVm.Id);
		}

		private bool CanDeleteBand(object param)
		{
			// Unlike the column command, this one is also available with no parameter, as long as
			// a band is selected.
			return param != null || CurrentBand != null;
		}

		#endregion

		#region AddDetailViewCommand

		public RelayCommand AddDetailViewCommand { get; }

		/// <summary>
		/// Reached by checking this level's detail menu item. Every early exit unchecks that item
		/// again. A detail view is refused while row check boxes are shown, and is created only
		/// after the detail dialog returns true.
		/// </summary>
		private void DoAddDetailView()
		{
			var checkBarItemVm = GetDetailViewBarItemVm();

			if (!CanAddDetailView())
			{
				checkBarItemVm.SetIsChecked(false);
				return;
			}

			if (MainViewViewModel.ShowCheckboxes)
			{
				_uiApplicationService.ShowMessage(Resources.ListViewSettingsEditorForm_AddDetailView_ChexboxRestriction,
					Dalritor.Common.Resource.Properties.Resources.Warning, ButtonsType.Ok, IconType.Warning, null);
				checkBarItemVm.SetIsChecked(false);
				return;
			}

			var editor = new DetailViewEditorFormVm(_entityTypeContext, _dataStructService, _expressionEditorFactory, _expressionParsing, _expresionConverter, _expressionValidator)
			{
				CanEditEntityType = true
			};
			var editorWin = new DetailViewEditorForm { DataContext = editor };
			if (!(_uiApplicationService.ShowWpfDialog(editorWin) ?? false))
			{
				checkBarItemVm.SetIsChecked(false);
				return;
			}

			// The new detail view gets its entity type and filter from the dialog, and a default
			// caption for depth plus one. `CreateDetailViewModel` then builds the child editor,
			// whose `Reload` adds the menu item for the next depth.
			var detailView = _listViewSettingsService.CreateDefaultListView<DetailListView>();
			detailView.EntityType = editor.EntityType;
			detailView.Filter = editor.Expression;
			detailView.Caption = String.Format(Resources.ListViewFormsEditorForm_DetailViewCaption, DetailDepth + 1);

			CreateDetailViewModel(detailView);
			CurrentNode = DetailViewModel;

			OnStateChanged();
		}

		private bool CanAddDetailView()
		{
			// Only one detail view per level, and only when the grid is shown as a table.
			return DetailViewModel == null && MainViewViewModel.IsTableView;
		}

		#endregion

		#region DoEditDetailView

		public RelayCommand EditDetailViewCommand { get; }

		/// <summary>
		/// Runs on the detail level itself and edits its filter with the parent's expression
		/// context. The dialog is prefilled with this level's entity type and current filter text.
		/// </summary>
		private void DoEditDetailView()
		{
			if (!CanEditDetailView())
				return;
			var editor = new DetailViewEditorFormVm(
				_parentViewModel._entityTypeContext,
				_dataStructService,
				_expressionEditorFactory,
				_expressionParsing, _expresionConverter, _expressionValidator
			);
			editor.EntityType = editor.EntityTypesSource.FirstOrDefault(et => et == EntityType);
			editor.ExpressionSystemText = MainViewViewModel.Filter.ToString();
			var editorWin = new DetailViewEditorForm { DataContext = editor };
			if (!(_uiApplicationService.ShowWpfDialog(editorWin) ?? false))
				return;

			MainViewViewModel.Filter = editor.Expression;
			MainViewViewModel.FilterText = editor.ExpressionSystemText;

			OnStateChanged();
		}

		private bool CanEditDetailView()
		{
			// True only for a level whose `ListView` is a `DetailListView`.
			return MainViewViewModel.IsDetailView;
		}

		#endregion

		#region DeleteDetailViewCommand

		public RelayCommand DeleteDetailViewCommand { get; }

		/// <summary>
		/// Reached by unchecking this level's detail menu item or through the child's context-menu
		/// delete item. A refusal or cancel checks the item again.
		/// </summary>
		private void DoDeleteDetailView()
		{
			var checkBarItemVm = GetDetailViewBarItemVm();
			if (!CanDeleteDetailView())
			{
				checkBarItemVm.SetIsChecked(true);
				return;
			}

			if (!_uiApplicationService.ShowRemovalConfirmation(Resources.ListViewSettingsEditorForm_DeleteDetailView_Confirm))
			{
				checkBarItemVm.SetIsChecked(true);
				return;
			}

			DetailViewModel = null;
			MainViewViewModel.HasDetailView = false;
			checkBarItemVm.SetIsChecked(false);
			// Resets the menu item to the default caption for depth plus one. It then removes the
			// items of every deeper level: at the root, items tagged 2, 3 and so on go, while item
			// 1 stays as the unchecked add entry.
			checkBarItemVm.Content = String.Format(Resources.ListViewFormsEditorForm_DetailViewCaption, DetailDepth + 1);
			DetailButtonsSource.RemoveWhere(b => (int)b.Tag > (DetailDepth + 1));

			OnStateChanged();
		}

		private bool CanDeleteDetailView()
		{
			return DetailViewModel != null;
		}

		#endregion

		#region UndoCommand

		public RelayCommand UndoCommand { get; }

		/// <summary>
		/// Moves the current state to the redo stack and loads the state now on top. For example,
		/// undo [S0, S1, S2] and redo [] become undo [S0, S1] and redo [S2], and S1 is loaded.
		/// </summary>
		private void Undo()
		{
			if (!CanUndo())
				return;

			PushStateRedo(PopStateUndo());
			LoadState(_stateUndo.Peek());
		}

		private bool CanUndo()
		{
			// At least one entry must stay as the baseline, and only the root keeps a history.
			return IsRoot && _stateUndo.Count > 1;
		}

		#endregion

		#region RedoCommand

		public RelayCommand RedoCommand { get; }

		/// <summary>
		/// Moves the newest redo state back onto the undo stack and loads it, so it becomes the
		/// current state again.
		/// </summary>
		private void Redo()
		{
			if (!CanRedo())
				return;

			var state = PopStateRedo();
			PushStateUndo(state);
			LoadState(state);
		}

		private bool CanRedo()
		{
			return IsRoot && _stateRedo.Any();
		}

		#endregion

		#endregion

		#region Private Methods

		/// <summary>
		/// Each push or pop on these stacks re-queries the matching command so the undo and redo
		/// buttons follow the stack sizes.
		/// </summary>
		private void PushStateRedo(ListViewEditorState item)
		{
			_stateRedo.Push(item);
			RedoCommand.OnCanExecuteChanged();
		}

		private void PushStateUndo(ListViewEditorState item)
		{
			_stateUndo.Push(item);
			UndoCommand.OnCanExecuteChanged();
		}

		private ListViewEditorState PopStateUndo()
		{
			var state = _stateUndo.Pop();
			UndoCommand.OnCanExecuteChanged();
			return state;
		}

		private ListViewEditorState PopStateRedo()
		{
			var state = _stateRedo.Pop();
			RedoCommand.OnCanExecuteChanged();
			return state;
		}

		private void ClearStateRedo()
		{
			_stateRedo.Clear();
			RedoCommand.OnCanExecuteChanged();
		}

		/// <summary>
		/// Copies the snapshot into the existing `ListView` object instead of replacing it, then
		/// rebuilds everything from that object.
		/// </summary>
		private void LoadState(ListViewEditorState state)
		{
			FillListView(state.ListView);
			Reload();
		}

		/// <summary>
		/// Debounces edits. Each call discards the pending timer and starts a new one-shot timer.
		/// For example, edits at 0, 100 and 250 ms lead to a single save at about 450 ms. Calls
		/// made during a reload are ignored.
		/// </summary>
		private void OnStateChanged()
		{
			if (_isReloading)
			{
				return;
			}

			lock (_saveStateLock)
			{
				_saveStateTimer?.Stop();
				_saveStateTimer = null;
				_saveStateTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(SAVE_STATE_DELAY_MS),
					DispatcherPriority.Normal, (s, e) =>
					{
						lock (_saveStateLock)
						{
							var timer = (DispatcherTimer)s;
							if (timer.IsEnabled)
							{
								timer.Stop();
							}
							// A tick from a timer that has since been replaced is dropped, so only
							// the last edit in a burst reaches `SaveCurrentState`.
							if (_saveStateTimer != timer || _saveStateTimer == null)
							{
								return;
							}
							SaveCurrentState();

							Changed?.Invoke(this, EventArgs.Empty);
						}
					}, _dispatcher);
				_saveStateTimer.Start();
			}
		}

		/// <summary>
		/// A detail level forwards to its parent's `OnStateChanged`, adding a further delay at each
		/// level up to the root. The root flushes all levels and pushes a copy only when it differs
		/// from the top of the undo stack. Any new snapshot empties the redo stack.
		/// </summary>
		private void SaveCurrentState()
		{
			if (_parentViewModel != null)
			{
				_parentViewModel.OnStateChanged();
				return;
			}
			FlushChanges();
			var current = _stateUndo.Peek();
			if (_listViewSettingsService.ListViewIsEqual(current.ListView, ListView))
				return;
			var source = _listViewSettingsService.CopyListView(ListView, EntityType);
			PushStateUndo(new ListViewEditorState(source, DateTime.Now));
			ClearStateRedo();
		}

		/// <summary>
		/// Works on a fresh copy, so the snapshot left on the stack is never changed by later
		/// edits. Scalar settings are copied by reflection, and the five collections are emptied
		/// and refilled in the target.
		/// </summary>
		private void FillListView(ListView source)
		{
			var s = _listViewSettingsService.CopyListView(source, EntityType);
			var target = ListView;
			CopyProperties(ref target, s);
			target.Properties.Clear();
			target.Properties.AddRange(s.Properties);
			target.Bands.Clear();
			target.Bands.AddRange(s.Bands);
			target.Summaries.Clear();
			target.Summaries.AddRange(s.Summaries);
			target.GroupSummaries.Clear();
			target.GroupSummaries.AddRange(s.GroupSummaries);
			target.FormatConditions.Clear();
			target.FormatConditions.AddRange(s.FormatConditions);
		}

		/// <summary>
		/// Assigns each readable and writable public instance property of T from source to target.
		/// Reference-type values are assigned as they are, not cloned.
		/// </summary>
		private void CopyProperties<T>(ref T target, T source)
			where T : class
		{
			var type = typeof(T);
			IEnumerable<PropertyInfo> properties;
			if (_propertyInfosCache.ContainsKey(type))
			{
				properties = _propertyInfosCache[type];
			}
			else
			{
				properties = _propertyInfosCache[type] = type
					.GetProperties(BindingFlags.Public | BindingFlags.Instance)
					.Where(p => p.CanWrite && p.CanRead).ToArray();
			}
			foreach (var prop in properties)
			{
				var val = prop.GetValue(source, null);
				prop.SetValue(target, val, null);
			}
		}

		/// <summary>
		/// Maps a `ListView` onto a new grid view model. Filter, caption and filter text come only
		/// from a `DetailListView`; a root view gets an empty filter text.
		/// </summary>
		private GridViewViewModel CreateGridViewViewModel(ListView listView, string name)
		{
			var detailListView = listView as DetailListView;
			var vm = new GridViewViewModel(EntityType.GetModel(), this, name, PROPERTY_CHANGED_DELAY_MS)
			{
				IsDetailView = detailListView != null,
				HasDetailView = listView.DetailView != null,
				Filter = detailListView?.Filter,
				Caption = detailListView?.Caption,
				ViewType = listView.ViewType,
				FilterText = detailListView != null ? _expresionConverter.ExpressionSystemToDisplay(detailListView.Filter, _entityTypeContext) : String.Empty,
				EntityTypeName = EntityType.DisplayName,

				UseForChildTypes = listView.UseForChildTypes,
				UseForAllChildTypes = listView.UseForAllChildTypes,
				ShowChildTypes = listView.ShowChildTypes,
				ShowSpecificChildTypes = listView.ShowSpecificChildTypes,

				AllowResizing = listView.AllowResizing,
				AllowColumnMoving = listView.AllowColumnMoving,
				AutoWidth = listView.AutoWidth,
				AllowBestFit = listView.AllowBestFit,
				BestFitArea = listView.BestFitArea.ToDxBestFitArea(),
				BestFitMode = listView.BestFitMode.ToDxBestFitMode(),

				ApplyBestFit = listView.ApplyBestFit,
				ShowColumnHeaders = listView.ShowColumnHeaders,
				AllowChangeColumnParent = listView.AllowChangeColumnParent,
				AllowChangeBandParent = listView.AllowChangeBandParent,
				AllowBandMoving = listView.AllowBandMoving,
				AllowBandResizing = listView.AllowBandResizing,
				ShowBandsPanel = listView.ShowBandsPanel,
				AllowMoveColumnToDropArea = listView.AllowMoveColumnToDropArea,
				ShowNodeImages = listView.ShowNodeImages,

				ShowTotalSummary = listView.ShowTotalSummary,
				ShowFixedTotalSummary = listView.ShowFixedTotalSummary,
				GroupSummaryDisplayMode = listView.GroupSummaryDisplayMode.ToGroupSummaryDisplayMode(),
				ShowGroupFooters = listView.ShowGroupFooters,
				ShowGroupedColumns = listView.ShowGroupedColumns,
				AllowPartialGrouping = listView.AllowPartialGrouping,
				AllowGrouping = listView.AllowGrouping,
				ShowGroupPanel = listView.ShowGroupPanel,
				AllowFixedGroups = listView.AllowFixedGroups.ToDxDefaultBoolean(),

				ShowFilterPanelMode = listView.ShowFilterPanelMode.ToDxShowFilterPanelMode(),
				ShowAutoFilterRow = listView.ShowAutoFilterRow,
				AllowColumnFiltering = listView.AllowColumnFiltering,
				AllowFilterEditor = listView.AllowFilterEditor,
				FilterMode = (TreeListFilterMode)listView.FilterMode,
				ExpandNodesOnFiltering = listView.ExpandNodesOnFiltering,
				ShowSearchPanelMode = listView.ShowSearchPanelMode.ToDxShowSearchPanelMode(),
				SearchPanelFindMode = listView.SearchPanelFindMode.ToDxFindMode(),
				AllowSorting = listView.AllowSorting,

				AllowConditionalFormattingMenu = listView.AllowConditionalFormattingMenu,
				AllowConditionalFormattingManager = listView.AllowConditionalFormattingManager,
				AllowCellMerge = listView.AllowCellMerge,

				MaxRowNumber = listView.MaxRowNumber ?? 0,
				ShowDataNavigator = listView.ShowDataNavigator,
				ShowCheckboxes = listView.ShowCheckboxes,
				ShowRowNumbers = listView.ShowRowNumbers,
				ParentField = listView.ParentPropertyName
			};

			return vm;
		}

		/// <summary>
		/// `finalPropertyInfo` is resolved only when the `ReflectedType` of the `PropertyInfo` has
		/// a property named by `PropertyPathName`. Otherwise `DataType` falls back to
		/// `CalcExpressionResultType`, and the server-filtering option is hidden.
		/// </summary>
		private GridColumnViewModel CreateGridColumnViewModel(ListViewSettingsProperty property)
		{
			var calcExpressionResultType = property.PropertyInfo?.ReflectedType?.GetProperty(property.PropertyPathName);
			var finalPropertyInfo = calcExpressionResultType != null ? property.PropertyInfo.GetFinalPropertyInfo() : null;

			var columnViewModel = new GridColumnViewModel(PROPERTY_CHANGED_DELAY_MS)
			{
				Id = property.Id,
				Visible = property.VisibleIndex > -1,
				VisibleIndex = property.VisibleIndex,
				GridRow = property.GridRow,
				IsCalculated = property.IsCalculated,
				CalcExpression = property.CalcExpression,
				DataType = finalPropertyInfo?.PropertyType ?? property.CalcExpressionResultType,
				EditCalculatedColumnCommand = EditCalculatedColumnCommand,
				ParentBandId = property.ParentBandId,
				AllowMoving = property.AllowMoving.ToDxDefaultBoolean(),
				AllowResizing = property.AllowResizing.ToDxDefaultBoolean(),
				FixedWidth = property.FixedWidth,
				MinWidth = property.MinWidth,
				Width = property.Width,
				Fixed = property.Fixed.ToFixedStyle(),
				AllowBestFit = property.AllowBestFit.ToDxDefaultBoolean(),
				BestFitArea = property.BestFitArea.ToDxBestFitArea(),
				BestFitMode = property.BestFitMode.ToDxBestFitMode(),

				Header = property.Header,
				FieldName = property.IsCalculated ? property.Id : property.PropertyPathName,
				CalcExpressionText = _expresionConverter.ExpressionSystemToDisplay(property.CalcExpression, new EntityTypeContext(EntityType)),
				GroupIndex = property.GroupIndex,
				AllowGrouping = property.AllowGrouping.ToDxDefaultBoolean(),
				GroupInterval = property.GroupInterval.ToDxColumnGroupInterval(),

				AllowColumnFiltering = property.AllowColumnFiltering.ToDxDefaultBoolean(),
				AllowAutoFilter = property.AllowAutoFilter,
				ImmediateUpdateAutoFilter = property.ImmediateUpdateAutoFilter,
				AutoFilterCondition = property.AutoFilterCondition.ToDxAutoFilterCondition(),
				FilterPopupMode = property.FilterPopupMode.ToDxFilterPopupMode(),
				ImmediateUpdateColumnFilter = property.ImmediateUpdateColumnFilter,

				AllowSorting = property.AllowSorting.ToDxDefaultBoolean(),
				SortOrder = property.SortOrder.ToColumnSortOrder(),
				SortIndex = property.SortIndex,

				AllowCellMerge = property.AllowCellMerge,
				AllowServerFiltering = property.AllowServerFiltering,
				AllowServerFilteringIsVisible = finalPropertyInfo != null &&
					!finalPropertyInfo.IsArrayTypeProperty() &&
					!finalPropertyInfo.IsEmbeddedProperty() &&
					!finalPropertyInfo.IsFileProperty(),

				ParentNode = _columnsGroup,
				Icon = _columnIcon
			};
			columnViewModel.Commands = new BarItemViewModel[]
			{
				CreateDeleteColumnBarItemVm(columnViewModel)
			};
			// Every column view model routes its property changes to `ReceiveWeakEvent` from the
			// moment it is created.
			PropertyChangedEventManager.AddListener(columnViewModel, this, String.Empty);

			return columnViewModel;
		}

		/// <summary>
		/// Reverse of `CreateGridColumnViewModel`. A calculated column gets no path or
		/// `PropertyInfo` and keeps its result type. A property column gets a `PropertyInfo`
		/// rebuilt from its field name.
		/// </summary>
		private ListViewSettingsProperty CreateListViewSettingsProperty(GridColumnViewModel columnViewModel)
		{
			return new ListViewSettingsProperty
			{
				Id = columnViewModel.Id,
				VisibleIndex = columnViewModel.Visible ? columnViewModel.VisibleIndex : -1,
				GridRow = columnViewModel.GridRow,
				IsCalculated = columnViewModel.IsCalculated,
				PropertyPathName = columnViewModel.IsCalculated ? null : columnViewModel.FieldName,
				PropertyInfo = columnViewModel.IsCalculated ? null : new CombinedEntityPropertyInfo(EntityType, columnViewModel.FieldName),
				CalcExpressionString = columnViewModel.CalcExpression?.ToString(),
				CalcExpression = columnViewModel.CalcExpression,
				CalcExpressionResultTypeName = columnViewModel.IsCalculated
					? ((EntityMemberInfo)columnViewModel.DataType)?.Name
					: null,
				CalcExpressionResultType = columnViewModel.IsCalculated ? columnViewModel.DataType : null,
				ParentBandId = columnViewModel.ParentBandId,
				AllowMoving = columnViewModel.AllowMoving.ToBoolean(),
				AllowResizing = columnViewModel.AllowResizing.ToBoolean(),
				FixedWidth = columnViewModel.FixedWidth,
				MinWidth = columnViewModel.MinWidth,
				Width = columnViewModel.Width,
				Fixed = columnViewModel.Fixed.ToFixStyle(),
				AllowBestFit = columnViewModel.AllowBestFit.ToBoolean(),
				BestFitArea = columnViewModel.BestFitArea.ToBestFitArea(),
				BestFitMode = columnViewModel.BestFitMode.ToBestFitMode(),

				Header = columnViewModel.Header,
				GroupIndex = columnViewModel.GroupIndex,
				AllowGrouping = columnViewModel.AllowGrouping.ToBoolean(),
				GroupInterval = columnViewModel.GroupInterval.ToColumnGroupInterval(),

				AllowColumnFiltering = columnViewModel.AllowColumnFiltering.ToBoolean(),
				AllowAutoFilter = columnViewModel.AllowAutoFilter,
				ImmediateUpdateAutoFilter = columnViewModel.ImmediateUpdateAutoFilter,
				AutoFilterCondition = columnViewModel.AutoFilterCondition.ToAutoFilterCondition(),
				FilterPopupMode = columnViewModel.FilterPopupMode.ToFilterPopupMode(),
				ImmediateUpdateColumnFilter = columnViewModel.ImmediateUpdateColumnFilter,

				AllowSorting = columnViewModel.AllowSorting.ToBoolean(),
				SortOrder = columnViewModel.SortOrder.ToSortOrder(),
				SortIndex = columnViewModel.SortIndex,

				AllowCellMerge = columnViewModel.AllowCellMerge,
				AllowServerFiltering = columnViewModel.AllowServerFiltering
			};
		}

		/// <summary>
		/// The child editor is fully built, including its preview rows and `Reload`, before it
		/// becomes `DetailViewModel`. Its name adds "_Detail" to this level's name, so the second
		/// level ends in "_Detail_Detail".
		/// </summary>
		private void CreateDetailViewModel(DetailListView detailListView)
		{
			DetailViewModel = new ListViewSettingsEditorFormVm(this, detailListView, Name + "_Detail",
				_entityManager, _dataStructService, _uiApplicationService,
				_expressionEditorFactory, _listViewSettingsService, _expressionEvaluator, _expressionParsing, _expresionConverter, _expressionValidator
			);
			MainViewViewModel.HasDetailView = true;
		}

		private GridBandViewModel CreateGridBandViewModel(ListViewSettingsBand band)
		{
			var bandViewModel = new GridBandViewModel(PROPERTY_CHANGED_DELAY_MS)
			{
				Id = band.Id,
				ParentBandId = band.ParentBandId,
				Visible = band.VisibleIndex > -1,
				VisibleIndex = band.VisibleIndex,
				GridRow = band.GridRow,
				AllowMoving = band.AllowMoving.ToDxDefaultBoolean(),
				AllowResizing = band.AllowResizing.ToDxDefaultBoolean(),
				MinWidth = band.MinWidth,
				Width = band.Width,
				Header = band.Header,
				ParentNode = _bandsGroup,
				Icon = _bandIcon
			};
			bandViewModel.Commands = new BarItemViewModel[]
			{
				CreateDeleteBandBarItemVm(bandViewModel)
			};
			PropertyChangedEventManager.AddListener(bandViewModel, this, String.Empty);

			return bandViewModel;
		}

		/// <summary>
		/// Reverse of `CreateGridBandViewModel`: a hidden band is saved with `VisibleIndex` -1.
		/// </summary>
		private ListViewSettingsBand CreateListViewSettingsBand(GridBandViewModel bandViewModel)
		{
			return new ListViewSettingsBand
			{
				Id = bandViewModel.Id,
				ParentBandId = bandViewModel.ParentBandId,
				VisibleIndex = bandViewModel.Visible ? bandViewModel.VisibleIndex : -1,
				GridRow = bandViewModel.GridRow,
				AllowMoving = bandViewModel.AllowMoving.ToBoolean(),
				AllowResizing = bandViewModel.AllowResizing.ToBoolean(),
				MinWidth = bandViewModel.MinWidth,
				Width = bandViewModel.Width,
				Header = bandViewModel.Header
			};
		}

		/// <summary>
		/// Creates 15 preview rows grouped for tree display. Rows 0, 5 and 10 have no parent. Rows
		/// 1–4 point to row 0, rows 6–9 to row 5, and rows 11–14 to row 10.
		/// </summary>
		private IEnumerable<PreviewEntityViewModel> GenerateTestData()
		{
			var users = new List<PreviewEntityViewModel>();
			int parentIndex = 0;
			for (int i = 0; i < MAIN_GRID_COUNT; i++)
			{
				var viewModel = new PreviewEntityViewModel(
					new PreviewEntity(EntityType, i, _entityManager, null),
					this,
					null,
					nameof(PreviewEntity.ParentEntity))
				{
					ParentViewModel = this
				};

				if (i % 5 == 0)
					parentIndex = i;
				else
					((PreviewEntity)viewModel.Entity).ParentEntity = users[parentIndex].Entity;

				users.Add(viewModel);
			}
			return users;
		}

		/// <summary>
		/// Builds one checkable menu item per property at this level, with a dotted path such as
		/// "Order.Customer". An item starts checked when a column already uses that path. Sub-items
		/// are built only when `SubItemsGetter` is called, so deeper levels are not created up
		/// front.
		/// </summary>
		private IEnumerable<BarItemLinkViewModel> BuildMenuLevel(EntityType entityType, string path)
		{
			var result = new List<BarItemLinkViewModel>();
			foreach (var property in entityType.GetSortedProperties(true))
			{
				var propertyName = string.IsNullOrEmpty(path) ? property.Name : $"{path}.{property.Name}";
				// A property gets sub-items only when its type is a reference type that has
				// properties of its own.
				var hasSubItems = property.PropertyType.IsReferenceType && property.PropertyType.GetProperties(true, null).Any();
				var itemVm = new BarCheckItemLinkViewModel(ColumnsSource.Any(col => col.FieldName == propertyName))
				{
					Command = AddColumnCommand,
					UncheckedCommand = DeleteColumnCommand,
					Tag = propertyName,
					Content = property.GetCaption(),
					IsEnabled = true,
					HasSubItems = hasSubItems,
					SubItemsGetter = () => !hasSubItems
						? new ObservableCollection<BarItemLinkViewModel>()
						: new ObservableCollection<BarItemLinkViewModel>(BuildMenuLevel(property.GetPropertyType(), propertyName))
				};
				// Check and uncheck both pass the item itself, so `DoAddColumn` and
				// `DoDeleteColumn` can read its Tag and Content.
				itemVm.CommandParameter = itemVm;
				itemVm.UncheckedCommandParameter = itemVm;

				result.Add(itemVm);
			}

			return result;
		}

		/// <summary>
		/// A calculated column's item starts checked and has only an uncheck command, so unchecking
		/// it deletes the column.
		/// </summary>
		private BarCheckItemLinkViewModel CreateCalculatedColumnBarItemVm(GridColumnViewModel columnVm)
		{
			var itemVm = new BarCheckItemLinkViewModel(true)
			{
				UncheckedCommand = DeleteColumnCommand,
				Tag = columnVm.FieldName,
				Content = columnVm.Header,
				IsEnabled = true,
				HasSubItems = false
			};
			itemVm.UncheckedCommandParameter = itemVm;

			return itemVm;
		}

		private BarCheckItemLinkViewModel CreateBandBarItemVm(GridBandViewModel bandVm)
		{
			var itemVm = new BarCheckItemLinkViewModel(true)
			{
				UncheckedCommand = DeleteBandCommand,
				Tag = bandVm.Id,
				Content = bandVm.Header,
				IsEnabled = true,
				HasSubItems = false
			};
			itemVm.UncheckedCommandParameter = itemVm;

			return itemVm;
		}

		/// <summary>
		/// Builds this level's item in the shared detail menu, tagged with depth plus one. It is
		/// checked when a detail view exists, and enabled when one exists or one could be added.
		/// </summary>
		private BarCheckItemLinkViewModel CreateDetailBarItemVm()
		{
			var hasDetailView = DetailViewModel != null;
			var itemViewModel = new BarCheckItemLinkViewModel(hasDetailView)
			{
				Command = AddDetailViewCommand,
				UncheckedCommand = DeleteDetailViewCommand,
				Tag = DetailDepth + 1,
				Content = hasDetailView ? DetailViewModel.Caption : String.Format(Resources.ListViewFormsEditorForm_DetailViewCaption, DetailDepth + 1),
				IsEnabled = hasDetailView || AddDetailViewCommand.CanExecute(null),
				HasSubItems = false
			};

			// Keeps the item's `IsEnabled` in step whenever availability of the add command
			// changes, for example when the grid leaves table mode.
			AddDetailViewCommand.CanExecuteChanged += (sender, args) =>
			{
				itemViewModel.IsEnabled = DetailViewModel != null || AddDetailViewCommand.CanExecute(null);
			};

			return itemViewModel;
		}

		/// <summary>
		/// Searches the column menu tree depth-first for the item whose Tag equals the path. It
		/// descends only into items whose path has fewer segments than the target. For "A.B.C",
		/// items "A" and "A.B" are opened, but no three-segment item is.
		/// </summary>
		private BarCheckItemLinkViewModel GetColumnBarItemVmByPropertyName(string propertyName)
		{
			int dotCount = propertyName.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries).Length;

			var queue = new Stack<BarItemLinkViewModel>(ColumnButtonsSource);
			while (queue.Any())
			{
				BarItemLinkViewModel itemVm = queue.Pop();
				var currPropName = itemVm.Tag as string;
				if (currPropName == propertyName)
				{
					return (BarCheckItemLinkViewModel)itemVm;
				}

				if (itemVm.SubItems.Count > 0 && currPropName.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries).Length < dotCount)
				{
					foreach (BarItemLinkViewModel child in itemVm.SubItems)
					{
						queue.Push(child);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns this level's own detail item: the one whose Tag is the depth of the detail view
		/// below.
		/// </summary>
		private BarCheckItemLinkViewModel GetDetailViewBarItemVm()
		{
			return DetailButtonsSource.FirstOrDefault(b => (int)b.Tag == DetailDepth + 1);
		}

		/// <summary>
		/// The item passes itself as parameter, so the delete command reads the field name from its
		/// Tag. It is a plain item, so the cancel path has no check state to restore.
		/// </summary>
		private BarItemViewModel CreateDeleteColumnBarItemVm(GridColumnViewModel columnVm)
		{
			BarItemViewModel itemViewModel = new BarItemViewModel
			{
				Command = DeleteColumnCommand,
				Tag = columnVm.FieldName,
				Content = Resources.ListViewSettingsEditorForm_DeleteColumn,
				Glyph = _deleteColumnIcon,
				IsEnabled = true
			};
			itemViewModel.CommandParameter = itemViewModel;
			return itemViewModel;
		}

		private BarItemViewModel CreateDeleteBandBarItemVm(GridBandViewModel bandVm)
		{
			BarItemViewModel itemViewModel = new BarItemViewModel
			{
				Command = DeleteBandCommand,
				Tag = bandVm.Id,
				Content = Resources.ListViewSettingsEditorForm_DeleteBand,
				Glyph = _deleteBandIcon,
				IsEnabled = true
			};
			itemViewModel.CommandParameter = itemViewModel;
			return itemViewModel;
		}
		/// <summary>
		/// No parameter is set, since the command it receives is the parent's
		/// `DeleteDetailViewCommand`, whose handler takes none.
		/// </summary>
		private BarItemViewModel CreateDeleteDetailBarItemVm(ICommand command)
		{
			BarItemViewModel itemViewModel = new BarItemViewModel
			{
				Command = command,
				Tag = null,
				Content = Resources.ListViewSettingsEditorForm_DeleteDetailView,
				Glyph = _deleteDetailViewIcon,
				IsEnabled = true
			};
			return itemViewModel;
		}

		/// <summary>
		/// Picks the band new columns join. It starts at the first top-level band and keeps
		/// following its first child band down to a leaf. For example, A with children B and C,
		/// where B has child D, gives D. With no bands it returns null.
		/// </summary>
		private GridBandViewModel GetBandForNewColumn()
		{
			if (!BandsSource.Any())
				return null;
			var currentBand = BandsSource.First(b => String.IsNullOrEmpty(b.ParentBandId));
			while (BandsSource.Any(b => b.ParentBandId == currentBand.Id))
			{
				currentBand = BandsSource.First(b => b.ParentBandId == currentBand.Id);
			}
			return currentBand;
		}

		#endregion
	}
}
