/*
 * Lets the user edit the notification rules of one entity type. Rules for the type and for each of
 * its base types are loaded from the rules service and wrapped in rule view models. `_allRules`
 * holds all of them, and `Rules` shows those of the own type, or every rule when `ShowAll` is set.
 * The add and remove commands and edits to the selected rule go to the service and raise
 * `Changed`. `SaveChanges` persists through the service and reloads the lists, `EndEdit` resets
 * the service, and the remaining public methods open modal editors for expressions, parameters and
 * cron schedules.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dalritor.Core;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Dependency;
using Dalritor.Core.LongOperation;
using Dalritor.ExpressReport;
using Dalritor.Notifications.Controls.Properties;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.ExpressionToPropertyMap;
using Dalritor.Wpf.Controls.TypeEditors;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters;
using Dalritor.Core.DataStruct.Editors.Expressions;

namespace Dalritor.Notifications.Controls.NotificationRulesEditor
{
    /// <summary>
    /// Page view model for the entity type editor; the host reads `HasChanges`, listens to
    /// `Changed`, and calls `SaveChanges` or `EndEdit`.
    /// </summary>
    public class NotificationRulesEditorViewModel : ViewModelBase, IEntityTypeEditorPageViewModel
    {
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IDataStructService _dataStructService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IExpressionConverter _expressionConverter;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IDalritorDependencyService _dalritorDependencyService;
        private readonly IConfigurationService _configurationService;
        private readonly ITriggersService _triggersService;
        /// <summary>
        /// Only assign through `SelectedObject`, because the setter moves the `PropertyChanged`
        /// subscription and updates command availability.
        /// </summary>
        private NotificationRuleViewModel _selectedObject;
        private readonly INotificationRulesService _notificationRulesService;
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// When true, `Rules` also lists the rules inherited from base types; when false, only
        /// rules whose `DataType` equals `Type`.
        /// </summary>
        private bool _showAll;
        /// <summary>
        /// Unfiltered list that `Rules` is filtered from; `Refresh` rebuilds it, and the add and
        /// remove commands keep it in step with `Rules` by hand.
        /// </summary>
        private List<NotificationRuleViewModel> _allRules;
        public EntityType Type { get; }

        public RelayCommand RemoveCommand { get; }
        public RelayCommand ShowDependencyCommand { get; }
        public RelayCommand AddNotificationRuleCommand { get; }
        /// <summary>
        /// These three converters all display expressions in the context of `Type`; they differ
        /// only in result type: string, array of `SysUser`, and boolean.
        /// </summary>
        public ExpressionSystemToDisplayConverter StringExpressionConverter { get; }
        public ExpressionSystemToDisplayConverter AddressExpressionConverter { get; }
        public ExpressionSystemToDisplayConverter FilterExpressionConverter { get; }
        public ObservableCollection<NotificationRuleViewModel> Rules { get; }

        /// <summary>
        /// `Rules` must exist before `Refresh`, which fills it through `SafeRefresh`. At that point
        /// nothing is selected, so the `SelectedObject` setter, which uses the commands created
        /// below, is not reached.
        /// </summary>
        public NotificationRulesEditorViewModel(EntityType type, List<ReportView> reports, INotificationRulesService notificationRulesService, IExpressionParsing expressionParsing, IExpressionEditorFactory expressionEditorFactory, IDataStructService dataStructService, IUIApplicationService uiApplicationService, ISysUserRepository sysUserRepository, IExpressionConverter expressionConverter, ILongOperationExecutor longOperationExecutor, IDalritorDependencyService dalritorDependencyService, IConfigurationService configurationService, ITriggersService triggersService)
        {
            _expressionEditorFactory = expressionEditorFactory;
            _dataStructService = dataStructService;
            _uiApplicationService = uiApplicationService;
            _expressionConverter = expressionConverter;
            _longOperationExecutor = longOperationExecutor;
            _dalritorDependencyService = dalritorDependencyService;
            _configurationService = configurationService;
            _triggersService = triggersService;
            _notificationRulesService = notificationRulesService;
            _expressionParsing = expressionParsing;
            Type = type;
            var model = _dataStructService.GetModel();
            StringExpressionConverter =
                new ExpressionSystemToDisplayConverter(new EntityTypeContext(Type), ExpressionType.GetStringType(model), expressionConverter);
            AddressExpressionConverter =
                new ExpressionSystemToDisplayConverter(new EntityTypeContext(Type), GetAddressExpressionResultType(), expressionConverter);
            FilterExpressionConverter =
                new ExpressionSystemToDisplayConverter(new EntityTypeContext(Type), ExpressionType.GetBooleanType(model), expressionConverter);
            ChildTypesConverter = new ChildTypesConverter(model);
            Rules = new ObservableCollection<NotificationRuleViewModel>();
            Refresh();
            // Reports are offered sorted by name.
            AvailableReports = new ObservableList<ReportView>(reports.OrderBy(r => r.Name));

            AddNotificationRuleCommand =
                new RelayCommand(() =>
                {
                    // The new rule gets a default name, is enabled for all child types, and
                    // records the current user and local time. It is registered with the service
                    // before its view model is added to both lists.
                    var rule = _notificationRulesService.CreateNewRule(Type);
                    rule.Name = "Новое правило";
                    rule.Enabled = true;
                    rule.CreatedAt = DateTime.Now;
                    rule.CreatedBy = sysUserRepository.GetCurrentUser().UserName;
                    rule.IsDeleted = false;
                    rule.EnabledForAllChildTypes = true;
                    _notificationRulesService.AddRule(rule);
                    var ruleViewModel = new NotificationRuleViewModel(rule, type, _expressionEditorFactory, expressionParsing, expressionConverter);
                    // The view model is built for `Type` and is not marked read-only, so it is
                    // editable and passes the `SafeRefresh` filter whether or not `ShowAll` is
                    // set.
                    _allRules.Add(ruleViewModel);
                    Rules.Add(ruleViewModel);
                    // Selecting the new rule hooks its `PropertyChanged`, so later edits to it
                    // raise `Changed`.
                    SelectedObject = ruleViewModel;
                    FireChanged();
                });

            RemoveCommand =
                new RelayCommand(() =>
                {
                    // The can-execute guard ensures a selection exists here. After removal, the
                    // first remaining rule is selected; on an empty list this is null, which
                    // disables both selection-based commands.
                    var removedRule = SelectedObject;
                    _allRules.Remove(removedRule);
                    Rules.Remove(removedRule);
                    SelectedObject = Rules.FirstOrDefault();
                    _notificationRulesService.RemoveRule(removedRule.Rule);
                    FireChanged();
                }, () => SelectedObject != null);
            ShowDependencyCommand =
                new RelayCommand(ShowDependency, () => SelectedObject != null);
        }

        /// <summary>
        /// `async void` because it is a command handler. It lists one dependency per line, or a
        /// fixed message when none are found, under a title that carries the rule's name.
        /// </summary>
        private async void ShowDependency()
        {
            var deps = (await GetDepencies()).ToList();
            var message = deps.Any() ? string.Join(Environment.NewLine, deps) : "Зависимости не найдены";
            _uiApplicationService.ShowMessageDialog(message, "Зависимости для списка " + SelectedObject.Name);
        }

        /// <summary>
        /// Runs as a long operation with indeterminate progress and queries every dependency
        /// provider for the selected rule. The results are materialised into a list inside the
        /// operation.
        /// </summary>
        private async Task<IEnumerable<string>> GetDepencies()
        {
            return await _longOperationExecutor.ExecuteTaskAsync(state =>
            {
                // Copies the configured UI culture onto the executing thread so that text produced
                // there uses that culture.
                System.Threading.Thread.CurrentThread.CurrentUICulture = _configurationService.UICulture;
                state.Title = "Поиск зависимостей";
                state.Indeterminate = true;
                return _dalritorDependencyService.GetDependencyProviders()
                    .SelectMany(it => it.SearchDependencies(SelectedObject.Rule)).ToList();
            });
        }

        private void Refresh()
        {
            var rules = _notificationRulesService.GetRulesForEntityType(Type);
            // Walks up the base-type chain. For C deriving from B deriving from A, rules are
            // gathered in the order C, B, A. A null `Type` yields only the first query.
            for (var et = Type?.BaseEntityType; et != null; et = et.BaseEntityType)
            {
                rules = rules.Concat(_notificationRulesService.GetRulesForEntityType(et));
            }

            // Each view model uses the rule's own `DataType`. Rules that come from a base type are
            // read-only on this page.
            _allRules = rules.Select(rule => new NotificationRuleViewModel(rule, rule.DataType, _expressionEditorFactory, _expressionParsing, _expressionConverter){IsReadOnly = rule.DataType != Type}).ToList();
            SafeRefresh();
        }

        /// <summary>
        /// Rebuilds `Rules` from `_allRules` without reloading from the service, then tries to
        /// restore the previous selection.
        /// </summary>
        private void SafeRefresh()
        {
            var selectedRule = SelectedObject;
            Rules.Clear();
            foreach (var rule in _allRules.Where(it => _showAll || it.DataType == Type))
            {
                Rules.Add(rule);
            }
            if (selectedRule != null)
            {
                // The match is by name: duplicate names select the first match, and no match
                // clears the selection.
                SelectedObject = Rules.FirstOrDefault(rule => rule.Name == selectedRule.Name);
            }
        }

        public ObservableList<ReportView> AvailableReports { get; }
        [Browsable(false)]
        public ChildTypesConverter ChildTypesConverter { get; }

        public NotificationRuleViewModel SelectedObject
        {
            get { return _selectedObject; }
            set
            {
                // Unhooking the old rule first means only the currently selected rule's edits
                // raise `Changed`.
                if (_selectedObject != null)
                {
                    _selectedObject.PropertyChanged -= FireChanged;
                }
                SetPropertyValue(ref _selectedObject, value);
                if (_selectedObject != null)
                {
                    _selectedObject.PropertyChanged += FireChanged;
                }
                RemoveCommand.OnCanExecuteChanged();
                ShowDependencyCommand.OnCanExecuteChanged();
            }
        }

        public void EditValue<T>(Window editorForm, IMetapropertyValueEditor<T> editor, Func<T> valueGetter, Action<T> valueSetter)
        {
            // Seeds the editor with the current value. The setter runs only when the dialog
            // returns true; false or null discards the edit.
            editor.Value = valueGetter();
            var result = _uiApplicationService.ShowWpfDialog(editorForm);
            if (result ?? false)
            {
                valueSetter(editor.Value);
            }
        }

        public bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
        {
            // Always reports success with an empty error set.
            errors = new ValidationModelResult[0];
            _notificationRulesService.SaveChanges(tags, now);
            // Triggers are refreshed after saving, and the lists are then rebuilt on the
            // application dispatcher because `Refresh` replaces the contents of the bound `Rules`
            // collection.
            _triggersService.Refresh();
            Application.Current.Dispatcher.Invoke(Refresh);
            return true;
        }

        /// <summary>
        /// Taken from the service, so any pending add, remove or edit counts as a change.
        /// </summary>
        public bool HasChanges => _notificationRulesService.HasChanges();

        public event Action Changed;

        private void FireChanged()
        {
            Changed?.Invoke();
        }

        /// <summary>
        /// Adapter that lets the selected rule's `PropertyChanged` raise `Changed`.
        /// </summary>
        private void FireChanged(object sender, PropertyChangedEventArgs e)
        {
            FireChanged();
        }

        public bool ShowAll
        {
            get { return _showAll; }
            set
            {
                // Only re-filters the loaded rules; nothing is re-queried from the service.
                SetPropertyValue(ref _showAll, value);
                SafeRefresh();
            }
        }

        public bool ShowExpressionEditor(string oldValue, out string newValue, EntityType returnType, string caption)
        {
            // `newValue` starts as `oldValue`, so on cancel the caller keeps its value. A null
            // `oldValue` opens the editor empty. The editor is disposed on both paths.
            newValue = oldValue;
            using (IExpressionEditorControl editor = _expressionEditorFactory.CreateExpressionEditorControl(Type,
                false))
            {
                editor.ReturnType = ExpressionType.EntityType(returnType);
                editor.SetExpression(oldValue ?? string.Empty);
                if (editor.ShowDialog(caption) == DalritorDialogResult.OK)
                {
                    newValue = editor.ExpressionString;
                    return true;
                }

                return false;
            }
        }

        public bool ShowFilterEditor(string oldValue, out string newValue, string caption)
        {
            // The filter must yield the model's `Boolean` entity type.
            return ShowExpressionEditor(oldValue, out newValue, Type.Model.GetEntityType("Boolean"), caption);
        }

        public bool ShowAddressExpressionEditor(string oldValue, out string newValue)
        {
            newValue = oldValue;
            using (IExpressionEditorControl editor = _expressionEditorFactory.CreateExpressionEditorControl(Type,
                false))
            {
                // Array constants are allowed because the address expression must yield an array
                // of `SysUser`, the same type used by `AddressExpressionConverter`.
                editor.AllowEditArrayConstant = true;
                editor.ReturnType = GetAddressExpressionResultType();
                editor.SetExpression(oldValue ?? string.Empty);
                if (editor.ShowDialog(Resources.NotificationRule_AddressExpression_DisplayName) ==
                    DalritorDialogResult.OK)
                {
                    newValue = editor.ExpressionString;
                    return true;
                }

                return false;
            }
        }

        public void ShowExpressionToPropertyMapViewModelEditor(ExpressionToPropertyMapViewModel expressionToPropertyMapViewModel)
        {
            var expressionToPropertyMapControl = new ExpressionToPropertyMapControl
            {
                DataContext = expressionToPropertyMapViewModel
            };

            var result = _uiApplicationService.ShowDialog(expressionToPropertyMapControl,
                @"Редактирование параметров");
            if (result == DalritorDialogResult.OK)
            {
                // The edited parameter map replaces the selected rule's parameters only on OK; a
                // selection is required.
                SelectedObject.Parameters = expressionToPropertyMapViewModel;
            }
        }

        public bool ShowCronExpressionEditor(out string newValue)
        {
            // On cancel, `newValue` is an empty string rather than the previous expression. The
            // editor starts from the selected rule's scheduler info, so a selection is required.
            newValue = "";
            var cronExpressionEditorViewModel = new CronExpressionEditorViewModel(SelectedObject.SchedulerInfo);
            var cronExpressionEditorControl = new CronExpressionEditorControl
            {
                DataContext = cronExpressionEditorViewModel
            };

            var result = _uiApplicationService.ShowDialog(cronExpressionEditorControl,
                @"Редактирование параметров");
            if (result == DalritorDialogResult.OK)
            {
                newValue = cronExpressionEditorViewModel.CronExpression;
                return true;
            }
            return false;
        }

        public void EndEdit()
        {
            // Discards pending changes in the service; the displayed lists are not rebuilt here.
            _notificationRulesService.Reset();
        }

        /// <summary>
        /// Builds an array-of-`SysUser` type from the current model; it is used for both the
        /// address converter and the address editor.
        /// </summary>
        private ExpressionType GetAddressExpressionResultType()
        {
            return ExpressionType.ArrayEntityType(
                    ExpressionType.EntityType(BaseDalritorModelEntity.GetEntityType<SysUser>(_dataStructService.GetModel())));
        }
    }
}
