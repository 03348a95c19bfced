/*
 * Registers with StructureMap a rules editor page as an additional entity-type editor page,
 * SignalRNotificationClient as the INotificationClient implementation, and this notification
 * module among the application's modules.
 */
using Dalritor.Core.Module;
using Dalritor.Notifications.Controls.NotificationRulesEditor;
using Dalritor.Wpf.Controls.TypeEditors;
using StructureMap;

namespace Dalritor.Notifications.Controls
{
    public class NotificationAdministrationControlsModuleRegistry : Registry
    {
        public NotificationAdministrationControlsModuleRegistry()
        {
            For<IEntityTypeEditorPage>().Add<NotificationRulesEditorPage>();
            For<INotificationClient>().Use<SignalRNotificationClient>();
            For<IModule>().Add<NotificationAdministrationControlsModule>();
        }
    }
}
