/*
 * Code-behind for a column-mapping dialog built on two DevExpress grids: a header grid whose cells
 * use combo boxes listing the view model's import properties, and a data grid of rows below it.
 * The header grid drives the data grid: each header column's width is copied to the data column at
 * the same visible index, and the data grid's horizontal scroll is copied to the header grid.
 * Selection is mirrored both ways, so a selected header row stands for "all data rows selected".
 * Finish closes with a true result only when the view model reports no error, and Cancel closes
 * with false. DataContext must be an ImportColumnsViewModel before any handler runs.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Common;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	/// <summary>
	///     Логика взаимодействия для ImportColumnsWindow.xaml
	/// </summary>
	internal partial class ImportColumnsWindow
	{
		/// <summary>
		/// Used only to show the error message that the view model returns on Finish.
		/// </summary>
		private readonly IUIApplicationService _uiService;

		public ImportColumnsWindow(IUIApplicationService uiService)
		{
			_uiService = uiService;
			InitializeComponent();
		}

		/// <summary>
		///     ViewModel
		/// </summary>
		public ImportColumnsViewModel ViewModel => (ImportColumnsViewModel) DataContext;

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		private void FinishButton_Click(object sender, RoutedEventArgs e)
		{
			// A null result means success; any other string is shown and the dialog stays open.
			var errorMessage = ViewModel.EndDialog();
			if (errorMessage != null)
			{
				_uiService.ShowMessage(errorMessage, Title, Dalritor.Core.Components.ButtonsType.Ok, Dalritor.Core.Components.IconType.Error);
				return;
			}

			DialogResult = true;
			Close();
		}

		private void HeaderGridView_OnShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e)
		{
			// While a cell is being edited, its combo box lists only the properties the view model
			// returns for that column's visible index.
			var propertyInfos = ViewModel.GetProperties(e.Column.VisibleIndex);

			// This cast works only because HeaderGrid_OnLoaded gave every header column a
			// ComboBoxEditSettings.
			var editSetting = (DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings) e.Column.EditSettings;
			editSetting.Items.BeginUpdate();
			editSetting.Items.Clear();
			editSetting.Items.AddRange(propertyInfos);
			editSetting.Items.EndUpdate();
		}

		private void HeaderGridView_OnHiddenEditor(object sender, DevExpress.Xpf.Grid.EditorEventArgs e)
		{
			var editSetting = (DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings) e.Column.EditSettings;
			editSetting.Items.BeginUpdate();
			editSetting.Items.Clear();
			// After editing, the combo box gets back the full property list that
			// HeaderGrid_OnLoaded first gave it.
			editSetting.Items.AddRange(ViewModel.Properties.Cast<object>().ToArray());
			editSetting.Items.EndUpdate();
		}

		private void HeaderGrid_OnLoaded(object sender, RoutedEventArgs e)
		{
			foreach (DevExpress.Xpf.Grid.GridColumn headerColumn in HeaderGrid.Columns)
			{
				// GridColumn.Width raises no change event of its own, so a property descriptor is
				// used to watch WidthProperty on each header column.
				var dpd = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
					DevExpress.Xpf.Grid.GridColumn.WidthProperty, typeof (DevExpress.Xpf.Grid.GridColumn));
				dpd.AddValueChanged(headerColumn, HeaderGrid_OnColumnSizeChanged);

				var editSettings = new DevExpress.Xpf.Editors.Settings.ComboBoxEditSettings
				{
					IsTextEditable = false,
					DisplayMember = nameof(ImportPropertyViewModel.Name)
				};
				editSettings.Items.AddRange(ViewModel.Properties.Cast<object>().ToArray());
				headerColumn.EditSettings = editSettings;
			}
		}

		private void HeaderGrid_OnColumnSizeChanged(object sender, EventArgs e)
		{
			var headerColumn = (DevExpress.Xpf.Grid.GridColumn) sender;

			// Columns are paired by visible index, so both grids need the same column order and
			// count; if the data grid has fewer columns, this indexer goes out of range.
			DataGrid.Columns[headerColumn.VisibleIndex].Width = headerColumn.Width;
		}

		private void DataGrid_OnLoaded(object sender, RoutedEventArgs e)
		{
			// The handler is attached to the view because ScrollChanged is a routed event that
			// bubbles up from the ScrollViewer inside it.
			DataGrid.View.AddHandler(System.Windows.Controls.ScrollViewer.ScrollChangedEvent,
				new System.Windows.Controls.ScrollChangedEventHandler(DataGridView_OnScrollChanged));
		}

		private void DataGridView_OnScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
		{
			// The header grid's ScrollViewer is reached through the templated parent of its
			// content presenter, and then given the data grid's horizontal offset.
			var scsp = (System.Windows.Controls.ScrollContentPresenter) HeaderGrid.View.ScrollContentPresenter;
			var sv = (System.Windows.Controls.ScrollViewer) scsp.TemplatedParent;
			sv.ScrollToHorizontalOffset(e.HorizontalOffset);
		}

		private void EditFormulaButton_OnClick(object sender, RoutedEventArgs e)
		{
			// Closes any open cell editor in the properties grid, which ends an edit that is still
			// in progress.
			PropertiesGrid.View.CloseEditor();
		}

		private void EditUniqueFormulaButton_OnClick(object sender, RoutedEventArgs e)
		{
			PropertiesGrid.View.CloseEditor();
		}

		private void HeaderGrid_SelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
		{
			// The data grid handler is detached so that selecting rows from code does not feed
			// back into the header selection; the finally block reattaches it even if an exception
			// is thrown.
			DataGrid.SelectionChanged -= DataGrid_SelectionChanged;
			try
			{
				if (HeaderGrid.SelectedItems.Count > 0)
				{
					DataGrid.SelectAll();
				}
				else
				{
					DataGrid.UnselectAll();
				}
			}
			finally
			{
				DataGrid.SelectionChanged += DataGrid_SelectionChanged;
			}
		}

		private void DataGrid_SelectionChanged(object sender, DevExpress.Xpf.Grid.GridSelectionChangedEventArgs e)
		{
			// This is the mirror of HeaderGrid_SelectionChanged: the header handler is detached
			// while the header row is selected or unselected from code.
			HeaderGrid.SelectionChanged -= HeaderGrid_SelectionChanged;
			try
			{
				var selectedCount = DataGrid.SelectedItems.Count;
				var headerSelected = HeaderGrid.SelectedItems.Count > 0;
				// With 10 rows, selecting all 10 while the header row is unselected selects header
				// row 0; selecting 9 while it is selected unselects it. With 0 rows and 0
				// selected, neither branch runs.
				if (selectedCount > 0 && selectedCount == ViewModel.DataTableView.Count && !headerSelected)
				{
					HeaderGrid.SelectItem(0);
				}
				else if (selectedCount < ViewModel.DataTableView.Count)
				{
					if (headerSelected)
					{
						HeaderGrid.UnselectItem(0);
					}
				}
			}
			finally
			{
				HeaderGrid.SelectionChanged += HeaderGrid_SelectionChanged;
			}
		}
	}
}
