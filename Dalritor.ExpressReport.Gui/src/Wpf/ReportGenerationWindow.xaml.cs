/*
 * Code-behind for the report-selection dialog. It closes with DialogResult true when a report is
 * chosen by double-click or by OK. It forwards tab changes to ChangeReportSource and turns typed
 * characters into grid search text. When a view model is attached, it picks the starting tab and
 * initialises the generated-reports control.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Dalritor.Core.DataStruct;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.Printing;

namespace Dalritor.ExpressReport.Gui.Wpf
{
	public partial class ReportGenerationWindow
	{
		public ReportGenerationWindow()
		{
			InitializeComponent();
		}

		public ReportGenerationViewModel ViewModel => (ReportGenerationViewModel)DataContext;

		/// <summary>
		/// A double-click with no report selected leaves the dialog open.
		/// </summary>
		private void FoundGrid_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (ViewModel.SelectedReport == null)
			{
				return;
			}

			DialogResult = true;
			Close();
		}

		private void AllGrid_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (ViewModel.SelectedReport == null)
			{
				return;
			}

			DialogResult = true;
			Close();
		}

		/// <summary>
		/// Unlike the double-click handlers, OK closes without checking for a selection.
		/// </summary>
		private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			DialogResult = false;
			Close();
		}

		private void AllReportsGrid_TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
		{
			// Whitespace and any text containing the escape character are ignored. Other
			// characters extend the grid's search string, so typing "inv" builds the search "inv"
			// one key at a time.
			if (string.IsNullOrWhiteSpace(e.Text) || e.Text.Contains('\u001B'))
			{
				return;
			}

			AllReportsGrid.View.SearchString += e.Text;
		}
		
		private void FoundReportsGrid_TextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(e.Text) || e.Text.Contains('\u001B'))
			{
				return;
			}

			FoundReportsGrid.View.SearchString += e.Text;
		}

		private void ReportGenerationWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is ReportGenerationViewModel viewModel)
			{
				// The dialog opens on the All tab when there is no object or when nothing was
				// found for it.
				AllReportsTab.IsSelected = viewModel.Object == null ||  !viewModel.FoundReports.Any();
				GeneratedReportListControl.Init(viewModel.GeneratedReportList);
			}
		}

		private void ReportGenerationWindow_OnLoaded(object sender, RoutedEventArgs e)
		{
			if (DataContext is ReportGenerationViewModel)
			{
				// Groups start collapsed in both grids.
				AllReportsGrid.CollapseAllGroups();
				FoundReportsGrid.CollapseAllGroups();
			}
		}

		private void DXTabControl_SelectionChanged(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
		{
			var newTabItem = e.NewSelectedItem as DXTabItem;
			// Passes the tab's Name, which ChangeReportSource compares with GeneratedReports.
			ViewModel?.ChangeReportSource(newTabItem?.Name);
		}

		private void GeneratedReportListControl_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
		{
			if (ViewModel.SelectedGeneratedReport == null)
			{
				return;
			}

			DialogResult = true;
			Close();
		}
	}
}
