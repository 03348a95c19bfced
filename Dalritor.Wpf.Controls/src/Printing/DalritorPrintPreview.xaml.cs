/*
 * Window that previews the printable control link given as its DataContext and closes when a bar
 * item is clicked.
 */
namespace Dalritor.Wpf.Controls.Printing
{
    using System.Windows;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Printing;
    using Dalritor.Core.Common.Interfaces;

    /// <summary>
    /// Interaction logic for DalritorPrintPreview.xaml
    /// </summary>
    public partial class DalritorPrintPreview
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public DalritorPrintPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Настройки.
        /// </summary>
        public IConfigurationService ConfigurationService
        {
            // The setting lives on the viewer; the window stores nothing itself.
            get { return Viewer.ConfigurationService; }

            set { Viewer.ConfigurationService = value; }
        }

        private void DalritorPrintPreview_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The DataContext must already be a PrintableControlLink when the window loads; the
            // link is attached to the viewer before its document is created.
            var printableLink = (PrintableControlLink)DataContext;
            Viewer.DocumentSource = printableLink;
            printableLink.CreateDocument(true);
        }

        private void BarItem_OnItemClick(object sender, ItemClickEventArgs e)
        {
            Close();
        }
    }
}
