/*
 * Opens the icon picker for an editor control and writes the chosen icon back into the control's
 * value only when the dialog is confirmed. The work is posted to the application dispatcher, so
 * Execute returns before the dialog appears. Each call builds a fresh window and view model,
 * seeded with the control's current value.
 */
using System.Windows;
using DevExpress.Xpf.Editors;
using NLog;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Wpf.Controls.SelectIcon;

namespace Dalritor.Wpf.Controls.Editors.IconEditor
{
    public class EditIconCommand
    {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IEntityIconTable _entityIconTable;
        
        public EditIconCommand(IUIApplicationService uiApplicationService, IEntityIconTable entityIconTable)
        {
            _uiApplicationService = uiApplicationService;            
            _entityIconTable = entityIconTable;
        }
        
        public void Execute(IBaseEdit editControl)
        {
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                var dialog = new SelectImageWindow();
                var viewModel = new SelectIconWindowViewModel(_uiApplicationService, _entityIconTable);
                dialog.DataContext = viewModel;
                var selectedIcon = (IEntityIcon)editControl.EditValue;
                viewModel.SelectedEntityIcon = selectedIcon;
                var result = _uiApplicationService.ShowWpfDialog(dialog);
                // Any result other than true, cancel included, leaves EditValue untouched.
                if (result == true)
                {
                    editControl.EditValue = viewModel.SelectedEntityIcon;
                }
            }));
        }
    }
}
