/*
 * Keeps a DevExpress design grid in step with a ListViewSettingsEditorFormVm so the user can edit
 * list-view settings visually. When DataContext changes, the grid detaches from the old view
 * model, clears itself, rebuilds bands and columns from BandsSource and ColumnsSource, and follows
 * their collection changes from then on. Two dictionaries map each view-model item to the grid
 * band or column made from it. Sort, summary and format-condition edits made in the grid flow back
 * to the view model, and the view model can read summaries through getter delegates. A reload
 * nulls DataContext and later clears it so the same path rebuilds the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Helpers;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
	internal class DesignDalritorWpfGrid : DalritorWpfGrid
	{
		/// <summary>
		/// Placeholder picture shown in every icon-type column whatever the cell value; Initialize
		/// freezes it so the one instance can be shared by all converters.
		/// </summary>
		readonly ImageSource _dummyImage = ImageResourceHelper.GetImage("Image/new_dalritor/dummy_16.png", "Dalritor.Common.Resource");
		/// <summary>
		/// True from ReloadStarted until the next SubscribeToViewModel; while set, the
		/// ReloadCompleted handler stays attached so it can restore DataContext after the grid was
		/// emptied.
		/// </summary>
		bool _viewModelReloading = false;
		/// <summary>
		/// Set for the whole of OnDataContextChanged so sort changes caused by rebuilding columns
		/// are not written back to the view model.
		/// </summary>
		bool _viewModelChanging = false;
		/// <summary>
		/// Column chooser state remembered while the grid is hidden, applied again when it becomes
		/// visible.
		/// </summary>
		bool _showColumnChooserOnVisible = true;
		/// <summary>
		/// View-model column to grid column; used to skip items already added, to find the grid
		/// column on removal and to select CurrentColumn.
		/// </summary>
		readonly Dictionary<object, GridColumn> _dataContextToGridColumnDict = new Dictionary<object, GridColumn>();
		/// <summary>
		/// View-model band to grid band, used the same way as the column map.
		/// </summary>
		readonly Dictionary<object, GridControlBand> _dataContextToGridBandDict = new Dictionary<object, GridControlBand>();

		/// <summary>
		/// Requested chooser visibility; while the grid is hidden a change is only remembered, not
		/// pushed to the view.
		/// </summary>
		public static readonly DependencyProperty IsColumnChooserVisibleProperty =
			DependencyProperty.Register("IsColumnChooserVisible", typeof(bool), typeof(DesignDalritorWpfGrid),
				new PropertyMetadata(false, IsColumnChooserVisiblePropertyChanged));

		public static readonly DependencyProperty TableViewStyleProperty =
			DependencyProperty.Register("TableViewStyle", typeof(Style), typeof(DesignDalritorWpfGrid));

		public static readonly DependencyProperty TreeListViewStyleProperty =
			DependencyProperty.Register("TreeListViewStyle", typeof(Style), typeof(DesignDalritorWpfGrid));

		public static readonly DependencyProperty ColumnStyleProperty =
			DependencyProperty.Register("ColumnStyle", typeof(Style), typeof(DesignDalritorWpfGrid));

		public static readonly DependencyProperty BandStyleProperty =
			DependencyProperty.Register("BandStyle", typeof(Style), typeof(DesignDalritorWpfGrid));

		/// <summary>
		/// Setting a ListViewSettingsEditorFormVm here creates a detail descriptor from
		/// DetailDescriptorTemplate; any other value removes it.
		/// </summary>
		public static readonly DependencyProperty DetailViewModelProperty =
			DependencyProperty.Register("DetailViewModel", typeof(ListViewSettingsEditorFormVm), typeof(DesignDalritorWpfGrid),
				new PropertyMetadata(null, DetailViewModelPropertyChanged));

		public DesignDalritorWpfGrid()
		{
			Initialize();
		}

		public DesignDalritorWpfGrid(DevExpress.Xpf.Grid.Native.IDataControlOriginationElement originationElement) :
			base(originationElement)
		{
			Initialize();
		}

		void Initialize()
		{
			_dummyImage.Freeze();
		}

		/// <summary>
		/// The direct DataContext when it is the form view model, otherwise the parent's detail
		/// view model when the grid shows a preview entity; null in every other case.
		/// </summary>
		public ListViewSettingsEditorFormVm ViewModel =>
			(DataContext as ListViewSettingsEditorFormVm) ??
			(DataContext as PreviewEntityViewModel)?.ParentViewModel?.DetailViewModel;

		/// <summary>
		/// Only visibility of the root view is handled. On hide the current chooser state is saved
		/// before base processing; on show it is reapplied after, and only when a view model
		/// exists. Example: chooser open, grid hidden, then shown with a view model: both the view
		/// and this property become true again.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			var isViewVisibilityChangedHandled = e.Property == UIElement.IsVisibleProperty && View.IsRootView;

			if (isViewVisibilityChangedHandled && !(bool) e.NewValue)
			{
				_showColumnChooserOnVisible = IsColumnChooserVisible;
			}

			base.OnPropertyChanged(e);

			if (isViewVisibilityChangedHandled && (bool) e.NewValue)
			{
				View.IsColumnChooserVisible = IsColumnChooserVisible = ViewModel != null && _showColumnChooserOnVisible;
			}
		}

		public bool IsColumnChooserVisible
		{
			get { return (bool) GetValue(IsColumnChooserVisibleProperty); }
			set { SetValue(IsColumnChooserVisibleProperty, value); }
		}

		static void IsColumnChooserVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DesignDalritorWpfGrid) d).OnIsColumnChooserVisibleChanged(e);
		}

		/// <summary>
		/// Hidden grid: store the value for the next show. Visible grid: apply it to the view at
		/// once.
		/// </summary>
		void OnIsColumnChooserVisibleChanged(DependencyPropertyChangedEventArgs e)
		{
			var newValue = (bool) e.NewValue;
			if (!IsVisible)
			{
				_showColumnChooserOnVisible = newValue;
			}
			else
			{
				View.IsColumnChooserVisible = newValue;
			}
		}

		public Style TableViewStyle
		{
			get { return (Style) GetValue(TableViewStyleProperty); }
			set { SetValue(TableViewStyleProperty, value); }
		}

		public Style TreeListViewStyle
		{
			get { return (Style) GetValue(TreeListViewStyleProperty); }
			set { SetValue(TreeListViewStyleProperty, value); }
		}

		public Style ColumnStyle
		{
			get { return (Style) GetValue(ColumnStyleProperty); }
			set { SetValue(ColumnStyleProperty, value); }
		}

		public Style BandStyle
		{
			get { return (Style) GetValue(BandStyleProperty); }
			set { SetValue(BandStyleProperty, value); }
		}

		public ListViewSettingsEditorFormVm DetailViewModel
		{
			get { return (ListViewSettingsEditorFormVm) GetValue(DetailViewModelProperty); }
			set { SetValue(DetailViewModelProperty, value); }
		}

		static void DetailViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DesignDalritorWpfGrid) d).OnDetailViewModelChanged(e);
		}

		/// <summary>
		/// Deferred with BeginInvoke, so it runs after the current dispatcher work; the captured
		/// event args still hold the value that was set.
		/// </summary>
		void OnDetailViewModelChanged(DependencyPropertyChangedEventArgs e)
		{
			Dispatcher.BeginInvoke((Action) (() =>
			{
				if (e.NewValue is ListViewSettingsEditorFormVm)
				{
					// An existing descriptor is kept, so repeated assignments do not recreate it.
					if (DetailDescriptor != null)
					{
						return;
					}

					// The template must produce a ContentControl whose Content is a
					// DetailDescriptorBase; otherwise nothing changes.
					var contentControl = DetailDescriptorTemplate?.LoadContent() as ContentControl;
					var detailDescriptor = contentControl?.Content as DetailDescriptorBase;
					if (detailDescriptor == null)
					{
						return;
					}

					// The descriptor is detached from its template container before it is handed
					// to the grid.
					contentControl.Content = null;
					DetailDescriptor = detailDescriptor;
				}
				else
				{
					DetailDescriptor = null;
				}
			}));
		}

		/// <summary>
		/// Builds a fresh view for each style change, styled and bound to the main view's view
		/// model; any other enum value throws.
		/// </summary>
		protected override void GridViewStyleChangedCallback(DependencyPropertyChangedEventArgs e)
		{
			var gridViewStyle = (GridViewStyle) e.NewValue;
			switch (gridViewStyle)
			{
				case GridViewStyle.TableView:
					View = new TableView
					{
						Style = TableViewStyle,
						DataContext = ViewModel?.MainViewViewModel
					};
					break;
				case GridViewStyle.TreeListView:
					View = new TreeListView
					{
						Style = TreeListViewStyle,
						DataContext = ViewModel?.MainViewViewModel
					};
					break;
				default:
					throw new ArgumentException(
						$"Значение {gridViewStyle} перечисления {nameof(GridViewStyle)} не поддерживается.", nameof(e));
			}

			// A non-null DataContext here means ViewModel exists; the dynamic cast picks the
			// TableView or TreeListView overload at run time.
			if (View.DataContext != null)
			{
				InitViewDesignValues((dynamic) View);
			}
		}

		protected override void OnGridViewChanged(GridViewChangedEventArgs e)
		{
			base.OnGridViewChanged(e);
			// The replaced view drops its DataContext so it no longer refers to the view model.
			if (e.OldView != null)
			{
				e.OldView.DataContext = null;
			}
		}

		/// <summary>
		/// Copies the grid's sort state into the view model. Every column is reset to unsorted,
		/// then each SortInfo entry is written back by field name. Example: sorting by B, then A
		/// gives B index 0, A index 1 and every other column -1 with None. First throws if a sorted
		/// field has no view-model column. Skipped while a new view model is loading.
		/// </summary>
		protected override void OnSortInfoOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			base.OnSortInfoOnCollectionChanged(sender, e);

			var viewModel = ViewModel;
			if (viewModel == null)
			{
				return;
			}

			if (!_viewModelChanging)
			{
				viewModel.ColumnsSource.ForEach(c =>
				{
					c.SortIndex = -1;
					c.SortOrder = ColumnSortOrder.None;
				});

				foreach (var sort in SortInfo)
				{
					var viewModelColumn = viewModel.ColumnsSource.First(c => c.FieldName == sort.FieldName);
					viewModelColumn.SortOrder = sort.SortOrder.ToSortDirection().ToSortOrder().ToColumnSortOrder();
					viewModelColumn.SortIndex = sort.SortIndex;
				}

				viewModel.OnSortOrderChanged();
			}
		}

		protected override void OnDataContextChanged(DependencyPropertyChangedEventArgs e)
		{
			// The flag is cleared in finally, so an exception during the rebuild cannot leave sort
			// write-back disabled.
			_viewModelChanging = true;

			try
			{
				base.OnDataContextChanged(e);
				// Unsubscribe runs before Clear so emptying the summary and condition collections
				// does not notify the view model.
				UnsubscribeFromViewModel(e.OldValue as ListViewSettingsEditorFormVm);
				var viewModel = e.NewValue as ListViewSettingsEditorFormVm;
				Clear();
				SubscribeToViewModel(viewModel);
			}
			finally
			{
				_viewModelChanging = false;
			}
		}

		/// <summary>
		/// Detaches every handler SubscribeToViewModel attached and nulls the getter delegates.
		/// During a reload ReloadCompleted stays attached, since it is what restores DataContext
		/// afterwards.
		/// </summary>
		void UnsubscribeFromViewModel(ListViewSettingsEditorFormVm viewModel)
		{
			if (viewModel == null)
			{
				return;
			}

			viewModel.PropertyChanged -= ViewModelOnPropertyChanged;
			viewModel.ReloadStarted -= ViewModelOnReloadStarted;
			if (!_viewModelReloading)
			{
				viewModel.ReloadCompleted -= ViewModelOnReloadCompleted;
			}

			if (viewModel.ColumnsSource != null)
			{
				viewModel.ColumnsSource.CollectionChanged -= OnColumnsSourceCollectionChanged;
			}

			if (viewModel.BandsSource != null)
			{
				viewModel.BandsSource.CollectionChanged -= OnBandsSourceCollectionChanged;
			}

			TotalSummary.CollectionChanged -= TotalSummaryOnCollectionChanged;
			GroupSummary.CollectionChanged -= GroupSummaryOnCollectionChanged;
			FormatConditions.CollectionChanged -= FormatConditionsOnCollectionChanged;
			viewModel.GetSummaries = null;
			viewModel.GetGroupSummaries = null;
			viewModel.GetFormatConditions = null;
		}

		/// <summary>
		/// Empties bands, columns, summaries and conditions along with both maps, so later
		/// additions start from scratch.
		/// </summary>
		void Clear()
		{
			DetailDescriptor = null;

			Bands.BeginUpdate();
			Bands.Clear();
			Bands.EndUpdate();
			_dataContextToGridBandDict.Clear();

			Columns.BeginUpdate();
			Columns.Clear();
			Columns.EndUpdate();
			_dataContextToGridColumnDict.Clear();

			TotalSummary.Clear();
			GroupSummary.Clear();
			FormatConditions.Clear();
		}

		/// <summary>
		/// Order matters: bands are built before columns because AddColumn finds a column's parent
		/// band by name. Each source is only subscribed after its initial fill, and existing
		/// summaries are loaded before their change handlers attach, so the initial load does not
		/// call back into the view model. A null view model leaves the view unbound with its
		/// chooser hidden.
		/// </summary>
		void SubscribeToViewModel(ListViewSettingsEditorFormVm viewModel)
		{
			View.DataContext = viewModel?.MainViewViewModel;

			if (viewModel == null)
			{
				View.HideColumnChooser();
				return;
			}

			if (viewModel.BandsSource != null)
			{
				Bands.BeginUpdate();
				try
				{
					foreach (var band in viewModel.BandsSource)
					{
						if (_dataContextToGridBandDict.ContainsKey(band))
						{
							continue;
						}

						AddBand(band);
					}
				}
				finally
				{
					Bands.EndUpdate();
				}

				viewModel.BandsSource.CollectionChanged += OnBandsSourceCollectionChanged;
			}

			if (viewModel.ColumnsSource != null)
			{
				Columns.BeginUpdate();
				try
				{
					// Columns are added in the order given by ColumnVisibleIndexComparer on
					// VisibleIndex.
					foreach (var column in viewModel.ColumnsSource.OrderBy(c => c.VisibleIndex,
						new ColumnVisibleIndexComparer()))
					{
						if (_dataContextToGridColumnDict.ContainsKey(column))
						{
							continue;
						}

						AddColumn(column);
					}
				}
				finally
				{
					Columns.EndUpdate();
				}

				viewModel.ColumnsSource.CollectionChanged += OnColumnsSourceCollectionChanged;
			}

			// The view model reads the grid's current summaries and conditions through these
			// delegates; SafeInvoke moves the call onto the grid's UI thread.
			viewModel.GetSummaries = () =>
				SafeInvoke(() => DxGridListViewSettingsConverter.ConvertSummaries(TotalSummary));
			viewModel.GetGroupSummaries = () =>
				SafeInvoke(() => DxGridListViewSettingsConverter.ConvertSummaries(GroupSummary));
			viewModel.GetFormatConditions = () =>
				SafeInvoke(() => DxGridListViewSettingsConverter.ConvertFormatConditions(FormatConditions));

			TotalSummary.AddRange(DxGridListViewSettingsConverter.ConvertSummaries(viewModel.Summaries));
			GroupSummary.AddRange(DxGridListViewSettingsConverter.ConvertSummaries(viewModel.GroupSummaries));
			FormatConditions.AddRange(DxGridListViewSettingsConverter.ConvertFormatConditions(viewModel.FormatConditions));

			TotalSummary.CollectionChanged += TotalSummaryOnCollectionChanged;
			GroupSummary.CollectionChanged += GroupSummaryOnCollectionChanged;
			FormatConditions.CollectionChanged += FormatConditionsOnCollectionChanged;

			// Only a TableView gets its style and design values again here; a TreeListView keeps
			// the ones set when it was created.
			var tv = View as TableView;
			if (tv != null)
			{
				tv.Style = TableViewStyle;
				InitViewDesignValues(tv);
			}

			viewModel.PropertyChanged += ViewModelOnPropertyChanged;
			viewModel.ReloadStarted += ViewModelOnReloadStarted;
			// After a reload the ReloadCompleted handler is still attached, so only the flag is
			// reset; this avoids a second subscription.
			if (_viewModelReloading)
			{
				_viewModelReloading = false;
			}
			else
			{
				viewModel.ReloadCompleted += ViewModelOnReloadCompleted;
			}
		}

		/// <summary>
		/// Turns on band and column rearranging, resizing, grouping and conditional formatting for
		/// the table view.
		/// </summary>
		static void InitViewDesignValues(TableView view)
		{
			InitViewCommonDesignValues(view);
			view.ShowBandsInCustomizationForm = true;
			view.AllowChangeColumnParent = true;
			view.AllowChangeBandParent = true;
			view.AllowResizing = true;
			view.AllowChangeColumnParent = true;
			view.AllowChangeBandParent = true;
			view.AllowBandMoving = true;
			view.AllowBandResizing = true;
			view.AllowGrouping = true;
			view.ShowGroupPanel = true;
			view.AllowConditionalFormattingMenu = true;
			view.AllowConditionalFormattingManager = true;
		}

		/// <summary>
		/// Same as the table view setup, but without grouping or a group panel.
		/// </summary>
		static void InitViewDesignValues(TreeListView view)
		{
			InitViewCommonDesignValues(view);
			view.ShowBandsInCustomizationForm = true;
			view.AllowChangeColumnParent = true;
			view.AllowChangeBandParent = true;
			view.AllowResizing = true;
			view.AllowChangeColumnParent = true;
			view.AllowChangeBandParent = true;
			view.AllowBandMoving = true;
			view.AllowBandResizing = true;
			view.AllowConditionalFormattingMenu = true;
			view.AllowConditionalFormattingManager = true;
		}

		/// <summary>
		/// Shared setup for both view kinds. It casts the view's owner to this grid type and opens
		/// the chooser only for a visible root view model that asks for it. Editing stays off: the
		/// grid shows a design preview, not editable data.
		/// </summary>
		static void InitViewCommonDesignValues(DataViewBase view)
		{
			var grid = (DesignDalritorWpfGrid)view.DataControl;
			if (grid.IsVisible && grid.ViewModel.IsRoot && grid.ViewModel.ColumnChooserIsVisible)
			{
				view.IsColumnChooserVisible = true;
			}
			view.AllowColumnMoving = true;
			view.AllowMoveColumnToDropArea = true;
			view.AllowSorting = true;
			view.AllowEditing = false;
		}

		/// <summary>
		/// Runs func on this grid's UI thread. A call from another thread blocks in
		/// Dispatcher.Invoke until the result is ready, then casts it.
		/// </summary>
		T SafeInvoke<T>(Func<T> func)
		{
			if (!Dispatcher.CheckAccess())
			{
				return (T) Dispatcher.Invoke(DispatcherPriority.Normal, func);
			}
			return func();
		}

		/// <summary>
		/// The flag must be set before nulling DataContext; the resulting OnDataContextChanged then
		/// keeps ReloadCompleted subscribed and leaves the grid empty.
		/// </summary>
		private void ViewModelOnReloadStarted(object sender, EventArgs eventArgs)
		{
			_viewModelReloading = true;
			DataContext = null;
		}

		/// <summary>
		/// Removing the local null lets DataContext come from inheritance or binding again, which
		/// triggers a full rebuild.
		/// </summary>
		private void ViewModelOnReloadCompleted(object sender, EventArgs eventArgs)
		{
			this.ClearValue(DataContextProperty);
		}

		private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(ListViewSettingsEditorFormVm.CurrentColumn))
			{
				UpdateCurrentColumn();
			}
		}

		/// <summary>
		/// With no pattern grid, or when this is the pattern grid, the column is taken from the
		/// map. Other grids look it up by the escaped Id, which AddColumn uses as the column name.
		/// If nothing matches, the current column stays as it is.
		/// </summary>
		void UpdateCurrentColumn()
		{
			if (ViewModel?.CurrentColumn != null)
			{
				if (DetailPatternGrid == null || this.Equals(DetailPatternGrid))
				{
					if (_dataContextToGridColumnDict.ContainsKey(ViewModel.CurrentColumn))
					{
						CurrentColumn = _dataContextToGridColumnDict[ViewModel.CurrentColumn];
					}
				}
				else
				{
					var parentColumn =
						FindColumnByName(ControlHelper.EscapeControlId(ViewModel.CurrentColumn.Id));
					if (parentColumn != null)
					{
						CurrentColumn = parentColumn;
					}
				}
			}
		}

		/// <summary>
		/// Mirrors ColumnsSource changes: Add, Remove and Reset are handled, and other actions do
		/// nothing. A removed column is taken out of the root collection or its parent band, then
		/// out of the map.
		/// </summary>
		void OnColumnsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					foreach (GridColumnViewModel item in e.NewItems)
					{
						AddColumn(item);
					}

					break;

				case NotifyCollectionChangedAction.Remove:
					foreach (GridColumnViewModel item in e.OldItems)
					{
						var viewColumn = _dataContextToGridColumnDict[item];
						if (Columns.Contains(viewColumn))
						{
							Columns.Remove(viewColumn);
						}

						if (viewColumn.ParentBand is GridControlBand parentBand)
						{
							parentBand.Columns.BeginUpdate();
							try
							{
								parentBand.Columns.Remove(viewColumn);
							}
							finally
							{
								parentBand.Columns.EndUpdate();
							}
						}
						_dataContextToGridColumnDict.Remove(item);
					}

					break;

				case NotifyCollectionChangedAction.Reset:
					// Banded columns are detached from their bands first, because clearing the
					// root Columns alone would not remove them.
					foreach (var bandedColumn in _dataContextToGridColumnDict.Values)
					{
						if (bandedColumn.ParentBand is GridControlBand parentBand)
						{
							parentBand.Columns.Remove(bandedColumn);
						}
					}

					Columns.BeginUpdate();
					Columns.Clear();
					Columns.EndUpdate();
					_dataContextToGridColumnDict.Clear();
					break;
			}
		}

		/// <summary>
		/// Mirrors BandsSource changes, deferred with BeginInvoke. When a band is removed, its
		/// child bands move to the root. Its columns move to the deepest first descendant of the
		/// first root band, or to the root Columns when no band is left. Example: removing band X
		/// that holds c1 and c2 while the root bands are Y containing Z makes Y and Z visible and
		/// puts c1 and c2 into Z.
		/// </summary>
		void OnBandsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			Dispatcher.BeginInvoke((Action) (() =>
			{
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:
						foreach (GridBandViewModel item in e.NewItems)
						{
							AddBand(item);
						}

						break;

					case NotifyCollectionChangedAction.Remove:
						foreach (GridBandViewModel item in e.OldItems)
						{
							var viewBand = _dataContextToGridBandDict[item];
							// Children are copied before the band is detached so they can be
							// placed again afterwards.
							var columns = viewBand.Columns.ToArray();
							var bands = viewBand.Bands.ToArray();
							if (Bands.Contains(viewBand))
							{
								Bands.Remove(viewBand);
							}
							else
							{
								((GridControlBand) viewBand.ParentBand).Bands.Remove(viewBand);
							}

							if (columns.Any())
							{
								viewBand.Columns.Clear();

								if (Bands.Any())
								{
									var firstBand = Bands.First();
									// Видимость родительского банда невозможно получить, он скрывается заодно с дочерними.
									// https://www.devexpress.com/Support/Center/Question/Details/T448826
									firstBand.Visible = true;
									while (firstBand.Bands.Any())
									{
										firstBand = firstBand.Bands.First();
										firstBand.Visible = true;
									}

									firstBand.Columns.AddRange(columns);
								}
								else
								{
									Columns.AddRange(columns);
								}
							}

							if (bands.Any())
							{
								viewBand.Bands.Clear();
								Bands.BeginUpdate();
								try
								{
									Bands.AddRange(bands);
								}
								finally
								{
									Bands.EndUpdate();
								}
							}

							_dataContextToGridBandDict.Remove(item);
						}

						break;

					case NotifyCollectionChangedAction.Reset:
						Bands.BeginUpdate();
						Bands.Clear();
						Bands.EndUpdate();
						// Reset removes every band but leaves the grid columns in place.
						_dataContextToGridBandDict.Clear();
						break;
				}
			}));
		}

		/// <summary>
		/// Creates a grid column for a view-model column, files it under its parent band or at the
		/// root, and records it in the map. Cell values bind one way through the indexer path
		/// "[FieldName]".
		/// </summary>
		void AddColumn(GridColumnViewModel dataContext)
		{
			var binding = new Binding
			{
				Path = new PropertyPath(string.Format("[{0}]", dataContext.FieldName)),
				Mode = BindingMode.OneWay
			};

			var entityType = dataContext.DataType;
			var viewColumn = new DesignGridColumn
			{
				Name = ControlHelper.EscapeControlId(dataContext.Id),
				Style = ColumnStyle,
				DataContext = dataContext,
				Binding = binding,
				FieldName = dataContext.FieldName,
				SortOrder = dataContext.SortOrder,
				SortIndex = dataContext.SortIndex,
			};

			// The data type selects the display: Boolean values go through
			// BooleanToYesNoConverter, dates use the short date format, icons show the dummy
			// image, and colors get a color popup.
			if (entityType.IsBooleanType())
			{
				binding.Converter = new BooleanToYesNoConverter();
			}
			else if (entityType.IsDateTimeType())
			{
				viewColumn.EditSettings = new TextEditSettings { DisplayFormat = "d" };
			}
			else if (entityType.IsIconType())
			{
				viewColumn.EditSettings = new ImageEditSettings
				{
					MaxWidth = 16.0d,
				};
				binding.Converter = new GenericConverter<object, ImageSource>(o => _dummyImage, null);
			}
			else if (entityType.IsColorType())
			{
				viewColumn.EditSettings = new PopupColorEditSettings();
				binding.Converter = new ArgbColorToWpfColorConverter();
			}

			InitColumnDesignValues(viewColumn);

			if (!string.IsNullOrEmpty(dataContext.ParentBandId))
			{
				FindBandByName(dataContext.ParentBandId).Columns.Add(viewColumn);
			}
			else
			{
				Columns.Add(viewColumn);
			}

			// Registered before UpdateCurrentColumn runs so a newly added column can become the
			// current one at once.
			_dataContextToGridColumnDict[dataContext] = viewColumn;

			UpdateCurrentColumn();
		}

		/// <summary>
		/// Public and static so columns made elsewhere can receive the same move, resize and group
		/// permissions.
		/// </summary>
		public static void InitColumnDesignValues(GridColumn column)
		{
			column.AllowMoving = DefaultBoolean.True;
			column.AllowResizing = DefaultBoolean.True;
			column.AllowGrouping = DefaultBoolean.True;
		}

		/// <summary>
		/// Creates a grid band named by the view-model Id, which child bands and columns later look
		/// up through ParentBandId. When the first band arrives while loose columns exist, those
		/// columns are moved into it. Example: columns A and B with no bands; adding band X puts A
		/// and B into X.
		/// </summary>
		void AddBand(GridBandViewModel dataContext)
		{
			var viewBand = new DesignGridControlBand
			{
				Name = dataContext.Id,
				Style = BandStyle,
				DataContext = dataContext
			};

			if (!Bands.Any() && Columns.Any())
			{
				// При отображении самих полос отображаем и колонки, которые в них не принадлежат. 
				// Логика DevExpress - если нет отдельной модели на полосы и в неё есть колонки, то все колонки к полосе добавляем.
				var cols = Columns.ToArray();
				Columns.BeginUpdate();
				Columns.Clear();
				Columns.EndUpdate();
				viewBand.Columns.AddRange(cols);
			}

			if (!string.IsNullOrEmpty(dataContext.ParentBandId))
			{
				FindBandByName(dataContext.ParentBandId).Bands.Add(viewBand);
			}
			else
			{
				Bands.Add(viewBand);
			}

			_dataContextToGridBandDict[dataContext] = viewBand;
		}

		/// <summary>
		/// Total summaries edited in the grid are reported to the view model; group summaries and
		/// format conditions below work the same way.
		/// </summary>
		void TotalSummaryOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			ViewModel?.UpdateSummaries();
		}

		void GroupSummaryOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			ViewModel?.UpdateGroupSummaries();
		}

		void FormatConditionsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			ViewModel?.UpdateFormatConditions();
		}
	}
}
