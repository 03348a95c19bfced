/*
 * Wires the notifications module into StructureMap. The module and the dependency provider are
 * added alongside other registrations, while each notification service and factory is registered
 * as a single shared instance.
 */
using Dalritor.Core.Module;
using Dalritor.Core.Dependency;
using StructureMap;
using Dalritor.Core.Security;

namespace Dalritor.Notifications
{
	public class NotificationsModuleRegistry : Registry
	{
		public NotificationsModuleRegistry()
		{
			For<IModule>().Add<NotificationsModule>();
			For<INotificationRuleInfoContextFactory>().Use<NotificationRuleInfoContextFactory>().Singleton();
			For<INotificationRulesService>().Use<NotificationRulesService>().Singleton();
			For<INotificationQueueContextFactory>().Use<NotificationQueueContextFactory>().Singleton();
			For<INotificationMessageRepository>().Use<NotificationMessageRepository>().Singleton();
			For<INotificationExecuterService>().Use<NotificationExecuterService>().Singleton();
			For<IDalritorDependencyProvider>().Add<NotificationsDependencyProvider>();
		}
	}
}
