/*
 * Dialog window for picking parent counters from a grid. OK closes it with a true dialog result,
 * and column widths are fitted to all rows once the grid loads. Double-clicking a data row runs
 * the data context's edit command, but only when that command can execute.
 */
namespace Dalritor.Toir.Controls.CountersAndResources
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using DevExpress.Xpf.Core;
	using DevExpress.Xpf.Grid;

	/// <summary>
	///  Форма выбора родительских счетчиков.
	/// </summary>
	public partial class SelectParentCountersForm : DXWindow
	{
		/// <summary>
		/// Создает форму выбора счетчика.
		/// </summary>
		public SelectParentCountersForm()
		{
			InitializeComponent();
		}

		private void OkButtonClick(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void GridControlLoaded(object sender, RoutedEventArgs e)
		{
			InvalidateGrid();
		}

		private void InvalidateGrid()
		{
			((TableView)GridControl.View).BestFitArea = DevExpress.Xpf.Grid.BestFitArea.Rows;
			((TableView)GridControl.View).BestFitMode = BestFitMode.AllRows;
			((TableView)GridControl.View).BestFitColumns();
		}

		private void CounterName_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Double-clicks that land on no data row are ignored, so they never trigger editing.
			if (GridControl.View.GetRowHandleByMouseEventArgs(e) == DevExpress.Xpf.Grid.GridControl.InvalidRowHandle)
			{
				return;
			}

			// If the data context is not an edit view model, the double-click does nothing.
			EditCountersAndResourcesViewModel viewModel = DataContext as EditCountersAndResourcesViewModel;
			if (viewModel != null && viewModel.EditCommand.CanExecute(null))
			{
				viewModel.EditCommand.Execute(null);
			}
		}
	}
}
