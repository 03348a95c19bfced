/*
 * Code-behind for the preview window. When a ReportPreviewViewModel arrives as DataContext, it
 * closes the window on the view model's close request, builds the document and passes on the
 * configuration service. Once loaded, it hides the ribbon's application button. The close button
 * ends the dialog with DialogResult true.
 */
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;

namespace Dalritor.ExpressReport.Gui.Wpf
{
	public partial class ReportPreviewWindow
	{
		public ReportPreviewWindow()
		{
			InitializeComponent();
		}

		private void ReportPreviewControl_OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue is ReportPreviewViewModel viewModel)
			{
				// A handler is added on each DataContext change that carries a view model.
				viewModel.OnRequestClose += (obj, args) => { Close(); };
				viewModel.CreateDocument();
				reportPreviewControl.ConfigurationService = viewModel.ConfigurationService;
			}
		}

        private void reportPreviewControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (LayoutHelper.FindElementByType(sender as Dalritor.Wpf.Controls.Printing.ExpressDocumentPreviewControl, typeof(RibbonControl)) is RibbonControl ribbonControl)
            {
                ribbonControl.ShowApplicationButton = false;
            }
        }

        private void CloseButton_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
		{
			DialogResult = true;
			Close();
		}
	}
}
