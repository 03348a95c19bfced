/*
 * Builds the validation grid's group columns once, when the grid first loads, with one unbound
 * string column per group index up to the view model's largest group count. Each column's Tag
 * carries its index, and the unbound-data handler uses it to pick that entry from each row's
 * Groups array. Export wraps the grid view in a landscape A4 printable link and shows it in a
 * preview dialog through the view model's UI service.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows;
using DevExpress.Data;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.Validation
{
	public partial class ValidationResultForm
	{
		/// <summary>
		/// Set in the finally block, so columns are added at most once, even if Loaded fires again
		/// or adding a column throws.
		/// </summary>
		private bool _wasLoaded;

		public ValidationResultForm()
		{
			this.InitializeComponent();
		}
		
		public ValidationResultViewModel ViewModel => (ValidationResultViewModel)DataContext;

		private void MainGrid_OnLoaded(object sender, RoutedEventArgs e)
		{
			if (_wasLoaded)
			{
				return;
			}

			try
			{
				var vm = this.ViewModel;

				// With MaxGroupsLength 3, columns __group0__ to __group2__ are created, and
				// headers after the first get the suffix " 1" and " 2". With a maximum of 2, the
				// second header has no number.
				for (var n = 0; n < vm.MaxGroupsLength; n++)
				{
					var g = new GridColumn
					{
						FieldName = $"__group{n}__",
						Tag = n,
						SortIndex = n + 1,
						VisibleIndex = n,
						Header = n == 0 ? "Радел" : "Уточнение" + (vm.MaxGroupsLength > 2 ? $" {n.ToString(CultureInfo.InvariantCulture)}" : string.Empty),
						UnboundType = UnboundColumnType.String,
						MinWidth = 150
					};

					this.MainGrid.Columns.Add(g);
				}

				this.MainGridView.BestFitColumns();
			}
			finally
			{
				_wasLoaded = true;
			}
		}

		private void MainGrid_OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
		{
			var items = (ObservableCollection<ValidationResultItemViewModel>)((GridControl)e.Source).ItemsSource;
			var groupNumber = Convert.ToInt32(e.Column.Tag);

			// A row with fewer groups yields null here, so a row with one group shows empty cells
			// in columns 1 and 2.
			var value = items[e.ListSourceRowIndex].Groups.Length >= groupNumber + 1 
						? items[e.ListSourceRowIndex].Groups[groupNumber]
						: null;

			// Only reads are answered, so edits to these cells are not stored back.
			if (e.IsGetData)
			{
				e.Value = value;
			}
		}

		private void ExportItem_OnItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			var title = "Валидация";

			var link = new PrintableControlLink(this.MainGrid.View, title)
			{
				Landscape = true,
				PaperKind = PaperKind.A4
			};

			var caption = string.Format(Properties.Resources.GridPreviewDialogTitle, title);
			if (this.MainGrid.ActiveFilterInfo != null)
			{
				caption += $" {this.MainGrid.ActiveFilterInfo.FilterText}";
			}

			var documentPreviewWindow = new Printing.DalritorPrintPreview
			{
				DataContext = link,
				Title = caption,
				Icon = ImageResourceHelper.GetImage("Image/new_dalritor/printer_16.png", "Dalritor.Common.Resource")
			};

			this.ViewModel.UIService.ShowWpfDialog(documentPreviewWindow);
		}
	}
}
