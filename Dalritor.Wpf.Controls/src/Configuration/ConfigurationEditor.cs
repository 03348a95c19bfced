/*
 * Opens the settings dialog by building a ConfigurationViewModel from the given services and
 * showing it modally. When a UI service is passed, the view model hosts the dialog and shows its
 * messages through that service instead of plain WPF windows.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.Configuration
{
    public static class ConfigurationEditor
    {
        public static void EditConfiguration(IConfigurationService configurationService, Dalritor.Core.Security.ISecurityService securityService, Dalritor.Core.IDbConnectionManager dbConnectionManager, IUIApplicationService uiApplicationService = null)
        {
            var configurationViewModel = new ConfigurationViewModel(configurationService, securityService, dbConnectionManager);
            if (uiApplicationService != null)
            {
                configurationViewModel.UiService = uiApplicationService;
            }
            configurationViewModel.ShowDialog();
        }
    }
}
