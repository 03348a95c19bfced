/*
 * Plugs the notification feature into the module system. It registers the notification message
 * entity and its embedded read-info entity with the model entity factory. On initialization it
 * registers the send-notification trigger action and the schedule trigger with their factories.
 * Each action or trigger the factories create receives the services this module was constructed
 * with.
 */
using Dalritor.Core;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.Modules;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Notifications.Triggers;

namespace Dalritor.Notifications
{
	public class NotificationsModule : CoreSecurableModule
	{
		private readonly ITriggerActionFactory _triggerActionFactory;

		private readonly INotificationRulesService _notificationRulesService;

		private readonly INotificationExecuterService _notificationExecuterService;

		private readonly INotificationQueueContextFactory _notificationQueueContextFactory;

		private readonly ITriggerFactory _triggerFactory;

		private readonly IExpressionParsing _expressionParsing;

		public NotificationsModule(ISecurityService securityService, ITriggerActionFactory triggerActionFactory, INotificationRulesService notificationRulesService, INotificationExecuterService notificationExecuterService, INotificationQueueContextFactory notificationQueueContextFactory, ITriggerFactory triggerFactory, IExpressionParsing expressionParsing)
		: base(securityService)
		{
			_triggerFactory = triggerFactory;
			_expressionParsing = expressionParsing;
			_triggerActionFactory = triggerActionFactory;
			_notificationRulesService = notificationRulesService;
			_notificationExecuterService = notificationExecuterService;
			_notificationQueueContextFactory = notificationQueueContextFactory;
		}

		/// <summary>
		/// A new module info object is built on every read of this property.
		/// </summary>
		public override IModuleInfo ModuleInfo => new ModuleInfo("NotificationsModule", "Модуль уведомлений");

		/// <summary>
		/// Notification creators are registered before the base module adds its own.
		/// </summary>
		public override void RegisterEntityCreators(IModelEntityFactory factory)
		{
			factory.RegisterNewCreator<NotificationMessage>();
			factory.RegisterNewEmbeddedCreator<NotificationReadedInfo>();
			base.RegisterEntityCreators(factory);
		}

		public override void Initialize()
		{
			// Base initialization runs first, before this module's factory registrations.
			base.Initialize();
			// The lambda runs once per trigger, so each trigger gets its own action instance that
			// shares this module's service instances. The action is registered under its TypeName,
			// with a resource key and display name for the UI.
			_triggerActionFactory.Register(SendNotificationAction.TypeName, (ITrigger trigger) => new SendNotificationAction(trigger, _notificationRulesService, _notificationExecuterService, _notificationQueueContextFactory), new TriggerActionInfo(SendNotificationAction.TypeName, "Trigger_action_SendNotification", "Отправка уведомления", typeof(SendNotificationAction)));
			// Stored schedule triggers are restored through the trigger factory by this type name.
			_triggerFactory.Register(ScheduleTrigger.TypeName, type => new ScheduleTrigger(type, _expressionParsing), new TriggerInfo(ScheduleTrigger.TypeName, "Trigger_event_schedule", "Расписание", typeof(ISqlAction)));
		}
	}
}
