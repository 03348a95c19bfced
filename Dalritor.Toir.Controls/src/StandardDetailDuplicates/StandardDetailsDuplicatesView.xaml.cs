/*
 * Code-behind for a user control that shows a grid of duplicate records and offers a print preview
 * of it. The constructor builds ExportCommand, which acts only when the grid's view is a
 * DevExpress TableView: it wraps that view in a landscape A4 printable link and shows it in a
 * modal preview window. GetRibbonPageCategory hands the ribbon a category stored in the control's
 * resources, bound to the control's own DataContext.
 */
using System.Drawing.Printing;
using System.Windows.Controls;

using DevExpress.Xpf.Printing;
using Dalritor.Core.Common.UI;
using Dalritor.Toir.Entities.Models.StandardDetailDuplicates;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Printing;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.Toir.Controls.StandardDetailDuplicates
{
	/// <summary>
	/// Логика взаимодействия для StandardDetailsDuplicatesView.xaml
	/// </summary>
	public partial class StandardDetailsDuplicatesView : UserControl, ICommandsProviderControl, IRibbonControl
	{
		public StandardDetailsDuplicatesView()
			: base()
		{
			this.InitializeComponent();

			this.ExportCommand = new RelayCommand(
				() =>
				{
					if (this.GridControl.View is DevExpress.Xpf.Grid.TableView view)
					{
						var link = new PrintableControlLink(view, "Список дубликатов типовых изделий")
						{
							Landscape = true,
							PaperKind = PaperKind.A4
						};

						string windowTitle = "Предварительный просмотр списка дубликатов типовых изделий";
						// The filter text is added only when a filter is active, so the preview
						// title tells which subset of rows is being printed.
						if (this.GridControl.ActiveFilterInfo != null)
							windowTitle += $" {this.GridControl.ActiveFilterInfo.FilterText}";

						new DalritorPrintPreview()
						{
							DataContext = link,
							Title = windowTitle,
							Icon = Dalritor.Core.Common.ImageResourceHelper.GetImage("Image/new_dalritor/printer_16.png", "Dalritor.Common.Resource"),
						}
						.ShowDialog();
					}
				});
		}

		/// <summary>
		/// Команда предварительного просмотра списка дубликатов
		/// </summary>
		public RelayCommand ExportCommand { get; }

		public DevExpress.Xpf.Ribbon.RibbonPageCategory GetRibbonPageCategory()
		{
			var category = (DevExpress.Xpf.Ribbon.RibbonPageCategory)this.Resources["RibbonPageCategory"];
			// The category lives in resources outside the visual tree, so it is given the
			// DataContext explicitly each time it is requested.
			category.DataContext = this.DataContext;
			return category;
		}
	}
}
