/*
 * Plugs the notification administration pieces into the trigger editor when the module
 * initializes. Initialize registers a view-model builder for schedule triggers and one for
 * send-notification actions. It then adds a property-grid definition that edits a schedule
 * trigger's CronExpression through a button editor. The injected rules service is handed to each
 * action view model, and the dialog service is used when the cron edit button is clicked.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.PropertyGrid;
using Dalritor.Core.Security;
using Dalritor.Notifications.Controls.NotificationRulesEditor;
using Dalritor.Notifications.Triggers;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Module;
using Dalritor.Wpf.Controls.TypeEditors.TriggersEditor;
using System;
using System.Windows;

namespace Dalritor.Notifications.Controls
{
    public class NotificationAdministrationControlsModule : UiSecurableModule
    {
        private readonly ITriggersViewModelFactory _triggersViewModelFactory;
        private readonly INotificationRulesService _notificationRulesService;
        private readonly IUIApplicationService _uIApplicationService;
        private readonly ITriggerActionsViewModelFactory _triggerActionsViewModelFactory;

        public NotificationAdministrationControlsModule(ISecurityService securityService,
            ITriggersViewModelFactory triggersViewModelFactory,
            INotificationRulesService notificationRulesService,
            IUIApplicationService uIApplicationService,
            ITriggerActionsViewModelFactory triggerActionsViewModelFactory) :
            base(securityService)
        {
            _notificationRulesService = notificationRulesService;
            _uIApplicationService = uIApplicationService;
            _triggersViewModelFactory = triggersViewModelFactory;
            _triggerActionsViewModelFactory = triggerActionsViewModelFactory;
        }

        public override void Initialize()
        {
            base.Initialize();

            // The trigger type key "Schedule" maps to ScheduleTriggerViewModel, whose constructor
            // casts the trigger to ScheduleTrigger, so this key must only be used for triggers of
            // that type.
            _triggersViewModelFactory.RegisterActionVewModel("Schedule",
                (TriggersEditorViewModel model, Core.DataStruct.EntityTypeTriggers.ITrigger trigger, string iconName, ITriggerActionsViewModelFactory factory) =>
                new ScheduleTriggerViewModel(model, trigger, iconName, factory));

            // The action passed under this key is expected to be a SendNotificationAction; the
            // 'as' cast gives null otherwise.
            _triggerActionsViewModelFactory.RegisterActionVewModel(SendNotificationAction.TypeName,
                (action, triggerViewModel) =>
                       new SendNotificationActionViewModel(action as SendNotificationAction, triggerViewModel, _notificationRulesService));

            #region CronExpression property

            // Builds a fresh options button each time it is called. A click finds the editor that
            // owns the button and opens the cron editor, seeded with the current value, in a
            // Save/Cancel dialog. The model's CronExpression is written back only when Save is
            // chosen, so Cancel leaves the value untouched.
            Func<ButtonInfo> bEditCron = () =>
            {
                var result = new ButtonInfo { GlyphKind = DevExpress.Xpf.Editors.GlyphKind.Options };
                result.Click += (o, s) =>
                {
                    var editor = BaseEdit.GetOwnerEdit((DependencyObject)o);

                    // A button not hosted in an editor has nothing to edit, so the click is
                    // ignored.
                    if (editor == null)
                        return;

                    var model = new CronExpressionEditorViewModel((string)editor.EditValue);
                    var control = new CronExpressionEditorControl { DataContext = model };

                    if (_uIApplicationService.ShowDialog(control, "Редактирование параметров",
                        Core.Components.ButtonsType.SaveCancel) == Core.Components.DalritorDialogResult.Save)
                    {
                        editor.EditValue = model.CronExpression;
                    }
                };

                return result;
            };

            // Builds a clear button that sets the owning editor's value to an empty string, not
            // null.
            Func<ButtonInfo> bdropCron = () =>
            {
                var result = new ButtonInfo { GlyphKind = DevExpress.Xpf.Editors.GlyphKind.Cancel };
                result.Click += (o, s) =>
                {
                    var editor = BaseEdit.GetOwnerEdit((DependencyObject)o);

                    if (editor == null)
                        return;

                    editor.EditValue = "";
                };

                return result;
            };

            // The definition is supplied as a factory, so each call creates new settings and
            // invokes both button builders again. PostOnEditValueChanged pushes every edit to the
            // view model at once, and AllowDefaultButton = false leaves only the edit and clear
            // buttons.
            _triggersViewModelFactory.AddPropertyDefinition(() => new PropertyDefinition
            {
                Path = nameof(ScheduleTriggerViewModel.CronExpression),
                PostOnEditValueChanged = true,
                EditSettings = new ButtonEditSettings
                {
                    DisplayTextConverter = new SchedulerInfoConverter(),
                    VerticalContentAlignment = VerticalAlignment.Center,
                    AllowDefaultButton = false,
                    Buttons =
                    {
                        bEditCron(), bdropCron()
                    }
                }
            });

            #endregion
        }

        #region Prop module info
        /// <summary>
        /// A new ModuleInfo is built on every read.
        /// </summary>
        public override Core.Module.IModuleInfo ModuleInfo =>
            new Core.Module.ModuleInfo(nameof(NotificationAdministrationControlsModule), "Компоненты уведомлений административной части");
        #endregion
    }
}
