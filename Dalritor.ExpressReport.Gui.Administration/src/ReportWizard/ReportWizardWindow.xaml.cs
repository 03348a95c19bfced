/*
 * Code-behind for the report wizard window that passes UI events to the ReportWizardViewModel held
 * in DataContext. Focus handlers set and clear per-area flags on the view model, double-clicks
 * start editing the current row, and grid menus and ribbon page changes are handed to the view
 * model. A DataContext change wires the log and generated-report controls. Closing asks about
 * unsaved changes and can be cancelled.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Ribbon;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    public partial class ReportWizardWindow
    {
        #region Поля

        /// <summary>
        /// Dialog service, used only when closing to ask about unsaved changes.
        /// </summary>
        private readonly IUIApplicationService _uiService;

        #endregion

        public ReportWizardWindow(IUIApplicationService uiService)
        {
            _uiService = uiService;

            InitializeComponent();
        }

        /// <summary>
        /// A direct cast: it throws if DataContext holds another type and yields null if
        /// DataContext is null.
        /// </summary>
        public ReportWizardViewModel ViewModel => (ReportWizardViewModel)DataContext;

        #region Обработчики событий

        private void ReportWizardWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Assumes PropertyGroup sits directly in a LayoutControl, or the cast throws. The
            // width is set once at load to a sixth of the layout width, e.g. 1200 gives 200.
            var layoutControl = (LayoutControl)PropertyGroup.Parent;
            PropertyGroup.Width = layoutControl.ActualWidth / 6;
        }

        private void ReportWizardWindow_OnClosing(object sender, CancelEventArgs e)
        {
            // This runs on every close attempt, before the change check, including attempts the
            // user later cancels.
            ViewModel.UpdateReport();

            // The dialog appears only when the report has changed. Only Cancel keeps the window
            // open; Yes and No both let it close, and this handler itself saves nothing.
            if (ViewModel.IsReportChanged() &&
                _uiService.ShowMessageDialog(Administration.Properties.Resources.ExpressReportWizardForm_LostUnsavedChanges, ViewModel.WindowTitle, Dalritor.Core.Components.ButtonsType.YesNoCancel,
                    Dalritor.Core.Components.IconType.Question) == Dalritor.Core.Components.DalritorDialogResult.Cancel)
            {
                e.Cancel = true;
            }
        }

        private void CommonPropertiesGrid_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Each focus pair sets its flag on GotFocus and clears it on LostFocus.
            ViewModel.IsCommonParametersGridFocused = true;
        }

        private void CommonPropertiesGrid_OnLostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.IsCommonParametersGridFocused = false;
        }

        private void VirtualPropertiesGrid_OnGotFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.IsVirtualParametersGridFocused = true;
        }

        private void VirtualPropertiesGrid_OnLostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.IsVirtualParametersGridFocused = false;
        }

        private void DataSourceGridView_OnGotFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.IsDataSourcesGridFocused = true;
        }

        private void DataSourceGridView_OnLostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.IsDataSourcesGridFocused = false;
        }

        private void ReportControl_OnGotFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.IsReportFocused = true;
        }

        private void ReportControl_OnLostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.IsReportFocused = false;
        }

        private void CommonPropertiesGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.EditCurrentCommonParameter();
        }

        private void VirtualPropertiesGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.EditCurrentVirtualParameter();
        }

        private void DataSourceGridView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.EditCurrentDataSource();
        }

        private void CommonPropertiesGrid_OnShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Rows that are not ReportParameterViewModel stay editable.
            if (!(e.Row is ReportParameterViewModel parameter))
            {
                return;
            }

            // Блокируем изменение значения параметра, значение устанавливается в соответствии с объектом 
            if (!parameter.AllowCallFromObject)
            {
                e.Cancel = true;
            }
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Reacts only to unhandled clicks with a count of two or more whose source is a
            // GroupBox. The sender cast assumes the handler is attached to a LayoutGroup.
            if (e.Handled == false && e.ClickCount >= 2 && e.Source is GroupBox)
            {
                var layoutGroup = (LayoutGroup)sender;

                layoutGroup.IsCollapsed = !layoutGroup.IsCollapsed;
                // Marking the click handled keeps later handlers from acting on the same click.
                e.Handled = true;
            }
        }
        private void Grid_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Only row-cell menus get the view model's items; header and other menus are left as
            // they are.
            if (e.MenuType == GridMenuType.RowCell)
            {
                ViewModel.ContextMenuService.CreateContextMenu(e.Customizations, GridCommandsGroup);
            }
        }

        private void DataSourceGridView_OnCustomRowAppearance(object sender, CustomRowAppearanceEventArgs e)
        {
            // The row takes the value produced by conditional formatting, and Handled makes the
            // grid use this result.
            e.Result = e.ConditionalValue;
            e.Handled = true;
        }

        private void RibbonControl_OnSelectedPageChanged(object sender, RibbonPropertyChangedEventArgs e)
        {
            // Page changes can arrive before DataContext is set, so a null view model is skipped.
            if (ViewModel != null)
            {
                ViewModel.ChangePageVisibility(((RibbonPage)e.NewValue).Name);
            }
        }

        private void ReportWizardWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clearing DataContext leaves the log and report list controls as they are.
            if (e.NewValue != null)
            {
                var viewModel = (ReportWizardViewModel)e.NewValue;
                LogViewControl.Init(viewModel.Log);
                GeneratedReportListControl.Init(viewModel.GeneratedReportList);
            }
        }

        private void CommonPropertiesGrid_OnCellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            ((TableView)sender).PostEditor();
            // PostEditor commits the value being edited to the row, so that UpdateReportParameters
            // sees it.
            ViewModel.UpdateReportParameters();
        }

        #endregion
    }
}
