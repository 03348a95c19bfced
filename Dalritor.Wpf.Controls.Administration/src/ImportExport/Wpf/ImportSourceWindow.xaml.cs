/*
 * Code-behind for the dialog where the import source is chosen, plus the view models for the XLS
 * and XML file sources. Next asks the view model to finish: a returned message is shown and the
 * dialog stays open, while null closes it with a true result. Each provider view model names its
 * source, reports its format and builds the matching data provider for its FileName.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using StructureMap;
using System.Windows;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
    internal partial class ImportSourceWindow
    {
        private readonly IUIApplicationService _uiService;

        public ImportSourceWindow(IUIApplicationService uiService)
        {
            _uiService = uiService;

            InitializeComponent();
        }

        /// <summary>
        /// DataContext must be an ImportSourceViewModel when this is read; any other type makes the
        /// cast throw.
        /// </summary>
        private ImportSourceViewModel ViewModel => (ImportSourceViewModel)DataContext;

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog.
            DialogResult = false;
            Close();
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            string endDialogResult = ViewModel.EndDialog();
            if (endDialogResult != null)
            {
                _uiService.ShowMessage(endDialogResult, Title);
            }
            else
            {
                DialogResult = true;
                Close();
            }
        }
    }

    internal class ImportSourceXlsDataProviderViewModel : ImportSourceFileDataProviderViewModel
    {
        public override string ProviderName => Common.Resource.Properties.Resources.ModelName_Import_XLS;

        public override DataFormatType DataFormatType => DataFormatType.Xls;

        /// <summary>
        /// Each call builds a new provider from the current FileName.
        /// </summary>
        public override DataProviders.BaseDataProvider GetDataProvider() => new DataProviders.XlsDataProvider(FileName);
    }

    internal class ImportSourceXmlDataProviderViewModel : ImportSourceFileDataProviderViewModel
    {
        public override string ProviderName => Common.Resource.Properties.Resources.ModelName_Import_XML;

        public override DataFormatType DataFormatType => DataFormatType.Xml;

        public override DataProviders.BaseDataProvider GetDataProvider() => new DataProviders.XmlDataProvider(FileName);
    }
}
