/*
 * Hosts the report designer in a dialog window and opens the view model's Report in it whenever
 * the DataContext becomes a ReportDesignerViewModel. The OK and Cancel toolbar buttons record the
 * choice in _isOk and close the window. The Closing handler turns that choice into DialogResult,
 * and asks about unsaved changes before letting any close other than OK proceed.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Dalritor.Wpf.Controls.Controls;
using DevExpress.Xpf.NavBar;
using DevExpress.Xpf.Reports.UserDesigner;

namespace Dalritor.ExpressReport.Gui.Administration.ReportDesigner
{
    public partial class ReportDesignerWindow
    {
        private readonly IUIApplicationService _uiApplicationService;
        /// <summary>
        /// Stays null until a toolbar button is pressed, so closing the window any other way is
        /// handled like Cancel, because GetValueOrDefault gives false.
        /// </summary>
        private bool? _isOk;

        /// <summary>
        /// Touches the designer and NavBarItem types once, before the first window is created, and
        /// writes their names to the console.
        /// </summary>
        static ReportDesignerWindow()
        {
            var designerType = typeof (DevExpress.Xpf.Reports.UserDesigner.ReportDesigner);
            var navBarItemType = typeof (NavBarItem);
            Console.WriteLine(string.Join(",", designerType.FullName, navBarItemType));
        }

        public ReportDesignerWindow(IUIApplicationService uiApplicationService)
        {
            _uiApplicationService = uiApplicationService;

            InitializeComponent();
        }

        private ReportDesignerViewModel ViewModel => (ReportDesignerViewModel) DataContext;

        private void ReportDesignerWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is ReportDesignerViewModel viewModel)
            {
                ReportDesigner.OpenDocument(viewModel.Report);
            }
        }

        private void OkButton_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            _isOk = true;
            Close();
        }

        private void CancelButton_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            _isOk = false;
            Close();
        }

        /// <summary>
        /// OK always closes with true. Otherwise the close is cancelled if
        /// NotExitWithUnsavedChanges returns true, else it closes with false.
        /// </summary>
        private void ReportDesignerWindow_OnClosing(object sender, CancelEventArgs e)
        {
            if (_isOk.GetValueOrDefault())
            {
                DialogResult = true;
            }
            else if (NotExitWithUnsavedChanges())
            {
                e.Cancel = true;
            }
            else
            {
                DialogResult = false;
            }
        }

        /// <summary>
        /// Returns true, which stops the close, only when an active document has changes and the
        /// answer is anything but No. For example, Yes gives true and the window stays open, while
        /// No gives false and DialogResult becomes false.
        /// </summary>
        private bool NotExitWithUnsavedChanges()
        {
            if (ReportDesigner.ActiveDocument == null || !ReportDesigner.ActiveDocument.HasChanges)
            {
                return false;
            }
            return _uiApplicationService.ShowMessageDialog(Dalritor.ExpressReport.Properties.Resources.ReportDesigner_UnsavedChanges,
                    Title, Dalritor.Core.Components.ButtonsType.YesNo, Dalritor.Core.Components.IconType.Question)
                != Dalritor.Core.Components.DalritorDialogResult.No;
        }

        /// <summary>
        /// Turns off the designer's own confirmation, leaving unsaved-changes prompting to the
        /// window's Closing handler.
        /// </summary>
        private void ReportDesigner_OnDocumentClosing(object sender, ReportDesignerDocumentClosingEventArgs e)
        {
            e.ShowConfirmationMessageIfDocumentContainsUnsavedChanges = false;
        }
    }
}
