/*
 * Edits the triggers of one entity type. The constructor loads the type's own triggers and those
 * of all its parent types, and fills the lookup lists that the trigger editors bind to. The add
 * and remove commands change the trigger and action view models. The type's own triggers are kept
 * apart from inherited ones, and only they are checked for changes, validated and saved. Property
 * changes on the selected object, and every add or remove, raise Changed. SaveChanges validates
 * first and commits only when no result is an error or critical.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.PropertyGrid;
using Dalritor.Core;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.ExpressionToPropertyMap;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters;
using GenericItemInfo = Dalritor.Wpf.Controls.Data.GenericItemInfo<string>;
using Resources = Dalritor.Wpf.Controls.Properties.Resources;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    /// <summary>
    /// Page view model that also serves its trigger view models: they receive this instance on
    /// creation and can use its expression, filter, value and mapping editor dialogs.
    /// </summary>
    public class TriggersEditorViewModel : ViewModelBase, IEntityTypeEditorPageViewModel
    {
        #region Поля
        private readonly IExpressionValidator _expressionValidator;
        private readonly ITriggerActionsViewModelFactory _triggerActionsViewModelFactory;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ITriggersViewModelFactory _triggersViewModelFactory;

        /// <summary>
        /// View models of the type's own triggers and of every inherited trigger. ShowAll builds
        /// the visible list from this.
        /// </summary>
        private readonly List<TriggerViewModel> _allTriggers = new List<TriggerViewModel>();
        /// <summary>
        /// View models of only the edited type's own triggers, in display order. HasChanges,
        /// Validate, CommitChanges and UpdateModel work on this list and never on inherited
        /// triggers.
        /// </summary>
        private readonly List<TriggerViewModel> _currentTriggers = new List<TriggerViewModel>();
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly ITriggersService _triggersService;
        private TriggerViewModel _currentTrigger;
        private object _selectedObject;
        private bool _showAll;
        #endregion



        #region Свойства и команды
        /// <summary>
        ///     Все простые выражения
        /// </summary>
        public ObservableCollection<GenericItemInfo> Properties { get; } = new ObservableCollection<GenericItemInfo>();

        /// <summary>
        ///     Все коллекционные выражения
        /// </summary>
        public ObservableCollection<GenericItemInfo> ArrayProperties { get; } = new ObservableCollection<GenericItemInfo>();

        /// <summary>
        ///     Все справочные типы
        /// </summary>
        public ObservableCollection<GenericItemInfo> RefEntityTypes { get; } = new ObservableCollection<GenericItemInfo>();

        /// <summary>
        ///     Пользователи
        /// </summary>
        public ObservableCollection<SysUserViewModel> Users { get; } = new ObservableCollection<SysUserViewModel>();

        /// <summary>
        ///     Триггеры
        /// </summary>
        public ObservableCollection<TriggerViewModel> Triggers { get; set; } = new ObservableCollection<TriggerViewModel>();

        /// <summary>
        ///     Команда добавления действия триггера
        /// </summary>
        public RelayCommand AddActionCommand { get; }

        /// <summary>
        ///     Конвертор булевых выражений
        /// </summary>
        public ExpressionSystemToDisplayConverter BooleanExpressionConverter { get; }

        /// <summary>
        ///     Информация о сущности
        /// </summary>
        public ExpressionHelper ExpressionHelper { get; }
        #endregion



        #region Инициализация
        /// <summary>
        ///     Конструктор вью-модели
        /// </summary>
        public TriggersEditorViewModel(EntityType entityType,
                                       ISysUserRepository sysUserRepository,
                                       IExpressionValidator expressionValidator,
                                       IExpressionEditorFactory expressionEditorFactory,
                                       ITriggersService triggersService,
                                       IExpressionConverter expressionConverter,
                                       ITriggerActionFactory triggerActionFactory,
                                       ITriggerFactory triggerFactory,
                                       ITriggerActionsViewModelFactory triggerActionsViewModelFactory,
                                       IUIApplicationService uiApplicationService,
                                       ITriggersViewModelFactory triggersViewModelFactory)
        {
            _expressionValidator = expressionValidator;
            ExpressionConverterService = expressionConverter;
            ActionFactory = triggerActionFactory;
            Factory = triggerFactory;
            _triggerActionsViewModelFactory = triggerActionsViewModelFactory;
            _uiApplicationService = uiApplicationService;
            _triggersViewModelFactory = triggersViewModelFactory;
            _expressionEditorFactory = expressionEditorFactory;
            _triggersService = triggersService;
            EntityType = entityType;

            // Reference types offered to editors: business types of the model that are not
            // system-only, sorted by display name and keyed by name.
            RefEntityTypes.AddRange(EntityType
                .GetModel()
                .GetBusinessTypes()
                .Where(it => !it.IsSystemOnly())
                .OrderBy(it => it.DisplayName)
                .Select(it => new GenericItemInfo(it.DisplayName, it.Name)));

            ExpressionHelper = new ExpressionHelper(entityType.Model);
            BooleanExpressionConverter = new ExpressionSystemToDisplayConverter(new EntityTypeContext(entityType), ExpressionHelper.BoolType, expressionConverter);
            ChildTypesConverter = new ChildTypesConverter(entityType.Model);
            UserRepository = sysUserRepository;
            Users.AddRange(UserRepository.GetUsers().Select(u => new SysUserViewModel(u)));

            // Remove is enabled only while something is selected. The SelectedObject setter
            // re-raises CanExecuteChanged on every change.
            RemoveCommand = new RelayCommand(DoRemove, () => SelectedObject != null);
            AddTriggerCommand = new RelayCommand(DoAddTrigger);
            AddActionCommand = new RelayCommand(DoAddAction);

            foreach (ITrigger trigger in _triggersService.GetAllTriggersForTypeWithAllParentTypes(entityType))
            {
                // The icon comes from the registered trigger type with the same type name. First
                // throws if a stored trigger has a type that is not registered.
                TriggerViewModel viewModel = _triggersViewModelFactory.CreateViewModel(this, trigger, Factory.GetRegisteredTriggerTypes().First(it => it.Type == trigger.GetTypeName()).IconName);
                // Triggers that belong to a parent type are shown for reference but cannot be
                // edited here.
                viewModel.IsReadOnly = viewModel.GetTrigger().EntityType != EntityType;
                _allTriggers.Add(viewModel);
            }

            // At start only the type's own triggers are visible and tracked for saving. Inherited
            // ones stay in _allTriggers until ShowAll is turned on.
            foreach (TriggerViewModel triggerViewModel in _allTriggers.Where(it => it.GetTrigger().EntityType == entityType))
            {
                Triggers.Add(triggerViewModel);
                _currentTriggers.Add(triggerViewModel);
            }

            // One toolbar item per registered trigger type. Each item calls AddTriggerCommand with
            // its type as the parameter.
            AddTriggersCommandsViewModels = new ObservableCollection<TriggerBarItemLinkViewModel>(triggerFactory.GetRegisteredTriggerTypes().Select(type => new TriggerBarItemLinkViewModel(type, AddTriggerCommand)));
            // An action toolbar item is enabled only when the current trigger belongs to this type
            // and its registered trigger type declares an ActionType that accepts the action's
            // ReturnType. The CurrentTrigger setter re-evaluates this predicate.
            AddActionsCommandsViewModels = new ObservableCollection<ActionBarItemLinkViewModel>(triggerActionFactory.GetRegisteredActionTypes().Select(it => new ActionBarItemLinkViewModel(it, AddActionCommand, () => CurrentTrigger?.GetTrigger().EntityType == entityType &&
                CurrentTrigger?.GetTrigger().EntityType == entityType &&
                    Factory.GetRegisteredTriggerTypes().First(ti => ti.Type == CurrentTrigger.GetTrigger().GetTypeName()).ActionType is Type type &&
                    type.IsAssignableFrom(it.ReturnType))));
        }

        /// <summary>
        ///     Удалить триггер или действие
        /// </summary>
        private void DoRemove()
        {
            // Any selection that is not a trigger is treated as the current action of
            // CurrentTrigger. The CurrentTrigger setter keeps SelectedObject pointing at the
            // trigger, so removing a trigger acts on CurrentTrigger.
            if (SelectedObject is TriggerViewModel)
            {
                // Удаляем триггер
                TriggerViewModel trigger = CurrentTrigger;

                // Nothing is changed and Changed is not raised if the user declines the
                // confirmation.
                if (!_uiApplicationService.ShowRemovalConfirmation(trigger.Name, Resources.Trigger, Resources.Triggers))
                    return;

                int index = Triggers.IndexOf(trigger);
                // The trigger is dropped from all three lists, so it is neither shown nor saved.
                // CommitChanges then writes the set without it.
                _currentTriggers.Remove(trigger);
                _allTriggers.Remove(trigger);
                Triggers.Remove(trigger);
                // Selection moves to the previous neighbour. Removing index 2 selects index 1, and
                // removing index 0 selects the new first item, or null when the list is empty.
                CurrentTrigger = index > 0 ? Triggers[index - 1] : Triggers.FirstOrDefault();
            }
            else
            {
                // Удаляем действие
                ActionViewModel action = CurrentTrigger.CurrentAction;

                if (!_uiApplicationService.ShowRemovalConfirmation(action.Name, Resources.TriggerAction, Resources.TriggerActions))
                    return;

                int index = CurrentTrigger.Actions.IndexOf(action);
                CurrentTrigger.Actions.Remove(action);
                // Same neighbour rule as for triggers, applied to the current trigger's action
                // list.
                CurrentTrigger.CurrentAction = index > 0 ? CurrentTrigger.Actions[index - 1] : CurrentTrigger.Actions.FirstOrDefault();
            }

            FireChanged();
        }

        /// <summary>
        ///     Выполняет команду добавления триггера
        /// </summary>
        /// <param name="param">Тип триггера</param>
        private void DoAddTrigger(object param)
        {
            // The parameter is the trigger type name taken from the toolbar item. It is also used
            // to look up the icon, and First throws for an unregistered type.
            ITrigger newTrigger = Factory.Create(EntityType, param.ToString());
            // A fresh UID gives every new trigger its own identity before it is first saved.
            newTrigger.UID = Guid.NewGuid();
            TriggerViewModel viewModel = _triggersViewModelFactory.CreateViewModel(this, newTrigger, Factory.GetRegisteredTriggerTypes().First(it => it.Type == param.ToString()).IconName);

            viewModel.Name = "Новый триггер";
            // A new trigger goes into all three lists. It is always visible regardless of ShowAll,
            // and it is tracked for validation and saving.
            _allTriggers.Add(viewModel);
            Triggers.Add(viewModel);
            _currentTriggers.Add(viewModel);
            CurrentTrigger = viewModel;
            SelectedObject = viewModel;
            FireChanged();
        }

        /// <summary>
        ///     Выполняет команду добавления действия триггера
        /// </summary>
        /// <param name="param">Тип действия</param>
        private void DoAddAction(object param)
        {
            // Requires a CurrentTrigger. The action toolbar items are enabled only for a current
            // trigger owned by this type.
            IAction newAction = ActionFactory.Create(CurrentTrigger.GetTrigger(), param.ToString());
            newAction.UID = Guid.NewGuid();
            ActionViewModel viewModel = _triggerActionsViewModelFactory.CreateViewModel(newAction, CurrentTrigger, param.ToString(), "Новое действие");


            CurrentTrigger.Actions.Add(viewModel);
            // Selecting the new action makes it the target of the next Remove.
            CurrentTrigger.CurrentAction = viewModel;
            SelectedObject = viewModel;
            FireChanged();
        }
        #endregion

        public string Title { get; set; }
        /// <summary>
        ///     Текущий триггер
        /// </summary>
        public TriggerViewModel CurrentTrigger
        {
            get => _currentTrigger;
            set
            {
                SetPropertyValue(ref _currentTrigger, value, nameof(CurrentTrigger));
                // Choosing a trigger also selects it, which moves the Changed subscription to it
                // and updates RemoveCommand.
                SelectedObject = _currentTrigger;

                // Each action toolbar item's enabled state depends on the current trigger, so
                // every item is told to re-query it.
                foreach (ActionBarItemLinkViewModel item in AddActionsCommandsViewModels)
                {
                    item.NotifyEnabledCahnged();
                }
            }
        }

        /// <summary>
        /// Supplies the user list and, when committing, the name of the current user.
        /// </summary>
        public ISysUserRepository UserRepository { get; }

        /// <summary>
        ///     Тип сущности
        /// </summary>
        public EntityType EntityType { get; }

        /// <summary>
        ///     Команда удаления
        /// </summary>
        public RelayCommand RemoveCommand { get; }

        /// <summary>
        ///     Команда добавления триггера
        /// </summary>
        public RelayCommand AddTriggerCommand { get; }

        /// <summary>
        ///     Текущий объект
        /// </summary>
        public object SelectedObject
        {
            get => _selectedObject;
            set
            {
                // Unsubscribes from the previous selection first, so Changed follows only the
                // currently selected view model's property changes.
                if (_selectedObject is ViewModelBase vm)
                {
                    vm.PropertyChanged -= FireChanged;
                }

                SetPropertyValue(ref _selectedObject, value, nameof(SelectedObject));

                if (_selectedObject is ViewModelBase vmb)
                {
                    vmb.PropertyChanged += FireChanged;
                }

                RemoveCommand.OnCanExecuteChanged();
            }
        }

        /// <summary>
        ///     Сохранить изменения
        /// </summary>
        /// <param name="errors">Ошибки</param>
        /// <param name="tags">Метки сохранения</param>
        /// <param name="now">Текущее время</param>
        /// <returns>true, если сохранение прошло успешно</returns>
        public bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
        {
            // Every validation result, warnings included, is returned through errors, whether or
            // not the save goes ahead.
            ValidationModelResult[] errorsArray = Validate().ToArray();

            errors = errorsArray;

            // Если в списке результатов проверок есть ошибки, изменения не сохраняем
            if (!errorsArray.All(it => it.Level != ValidationResultLevel.Error && it.Level != ValidationResultLevel.Critical))
                return false;

            CommitChanges(tags, now);
            return true;
        }

        /// <summary>
        ///     Возвращает факт наличия изменений у триггеров
        /// </summary>
        public bool HasChanges
        {
            get
            {
                // Reads the stored triggers of this type on every call and compares them position
                // by position with _currentTriggers, by reference.
                List<ITrigger> storedTriggers = _triggersService.GetTriggersForType(EntityType).ToList();

                for (int i = 0; i < storedTriggers.Count; i++)
                {
                    ITrigger triggerInDatabase = storedTriggers[i];

                    // More stored triggers than current ones means a deletion. For example, with
                    // stored [A,B] and current [A], at i=1 the count 1 is not above 1, so this
                    // returns true.
                    if (_currentTriggers.Count <= i)
                        return true;

                    TriggerViewModel viewModel = _currentTriggers[i];

                    // A different object at the same position, including a reordering or a
                    // replaced trigger, counts as a change.
                    if (!ReferenceEquals(triggerInDatabase, viewModel.GetTrigger()))
                        return true;

                    if (viewModel.HasChanges)
                        return true;
                }

                // Catches additions. With stored [A] and current [A,C] the loop finds nothing, but
                // the counts 2 and 1 differ.
                if (_currentTriggers.Count != storedTriggers.Count)
                    return true;

                return false;
            }
        }

        /// <summary>
        ///     Событие изменения триггеров
        /// </summary>
        public event Action Changed;



        private void FireChanged()
        {
            Changed?.Invoke();
        }



        /// <summary>
        /// Adapts PropertyChanged of the selected view model to the parameterless Changed event.
        /// </summary>
        private void FireChanged(object sender, PropertyChangedEventArgs e)
        {
            FireChanged();
        }

        /// <summary>
        ///     Команды добавления триггеров
        /// </summary>
        public ObservableCollection<TriggerBarItemLinkViewModel> AddTriggersCommandsViewModels { get; }

        /// <summary>
        /// Toolbar items for adding actions. Each is enabled by the predicate built in the
        /// constructor.
        /// </summary>
        public ObservableCollection<ActionBarItemLinkViewModel> AddActionsCommandsViewModels { get; }

        /// <summary>
        ///     Конвертор типов дочерних элементов
        /// </summary>
        [Browsable(false)]
        public ChildTypesConverter ChildTypesConverter { get; }

        /// <summary>
        /// On each assignment, rebuilds the visible Triggers from _allTriggers: all of them when
        /// true, only the type's own when false.
        /// </summary>
        public bool ShowAll
        {
            get => _showAll;
            set
            {
                SetPropertyValue(ref _showAll, value, nameof(ShowAll));

                // The selection is saved before Clear and assigned back afterwards, so the current
                // trigger and its current action survive the rebuild.
                var currentTrigger = CurrentTrigger;
                var action = currentTrigger?.CurrentAction;
                Triggers.Clear();

                foreach (TriggerViewModel triggerViewModel in _allTriggers.Where(it => _showAll || it.GetTrigger().EntityType == EntityType))
                {
                    Triggers.Add(triggerViewModel);
                }

                if (currentTrigger != null)
                {
                    CurrentTrigger = currentTrigger;

                    if (action != null)
                        CurrentTrigger.CurrentAction = action;
                }
            }
        }

        public ITriggerActionFactory ActionFactory { get; }
        public ITriggerFactory Factory { get; }
        public IExpressionConverter ExpressionConverterService { get; }

        public bool ShowExpressionEditor(string oldValue, out string newValue, EntityType contextType, EntityType returnType, string caption)
        {
            // newValue starts as oldValue, so a cancelled dialog reports false and leaves the
            // caller's value unchanged.
            newValue = oldValue;

            // The editor control is disposed when the dialog closes, on both the OK and cancel
            // paths.
            using (IExpressionEditorControl editor = _expressionEditorFactory.CreateExpressionEditorControl(contextType, false))
            {
                editor.ReturnType = ExpressionType.EntityType(returnType);
                // A null expression is opened as an empty one.
                editor.SetExpression(oldValue ?? String.Empty);

                if (editor.ShowDialog(caption) == DalritorDialogResult.OK)
                {
                    string value = editor.ExpressionString;
                    newValue = value;
                    return true;
                }

                return false;
            }
        }

        public bool ShowExpressionEditor(string oldValue, out string newValue, EntityType returnType, string caption)
        {
            // Uses the edited entity type as the expression context.
            return ShowExpressionEditor(oldValue, out newValue, EntityType, returnType, caption);
        }

        public bool ShowFilterEditor(string oldValue, out string newValue, string caption)
        {
            // A filter is an expression over the edited type that returns the model's Boolean
            // type.
            return ShowExpressionEditor(oldValue, out newValue, EntityType.Model.GetEntityType("Boolean"), caption);
        }

        #region Методы
        /// <summary>
        ///     Обновить списки свойств типа сущности
        /// </summary>
        public void UpdateModel()
        {
            // Lists non-calculated properties. An embedded property adds one entry per inner
            // property, with caption and name joined by a dot, plus one entry for itself. For
            // example, Address with City gives "Address.City" and "Address".
            Properties.Clear();
            Properties.AddRange(EntityType
                .GetProperties(true)
                .Where(p => !MetaPropertyHelper.IsCalculatedProperty(p))
                .SelectMany(p => MetaPropertyHelper.IsEmbeddedProperty(p)
                    ? p.PropertyType
                        .GetProperties(true)
                        .Select(ep => new GenericItemInfo($"{p.Caption}.{ep.Caption}", $"{p.Name}.{ep.Name}"))
                        .Append(new GenericItemInfo(p.Caption, p.Name))
                    : new GenericItemInfo(p.Caption, p.Name).ToEnumerable())
                .OrderBy(i => i.Name));

            ArrayProperties.Clear();
            // Only non-calculated properties of array type, sorted by caption.
            ArrayProperties.AddRange(EntityType
                .GetProperties(true)
                .OrderBy(it => it.Caption)
                .Where(p => !MetaPropertyHelper.IsCalculatedProperty(p) && MetaPropertyHelper.IsArrayTypeProperty(p))
                .Select(p => new GenericItemInfo(p.Caption, p.Name)));

            // Only the type's own triggers are refreshed. Inherited ones are read-only here.
            foreach (TriggerViewModel trigger in _currentTriggers)
                trigger.UpdateModel();
        }

        /// <summary>
        ///     Проверить правильность введённых данных
        /// </summary>
        /// <returns>Отчет о проверке</returns>
        public IEnumerable<ValidationModelResult> Validate()
        {
            List<ValidationModelResult> output = new List<ValidationModelResult>();

            // Results of every own trigger are concatenated in list order. Inherited triggers are
            // not validated.
            foreach (TriggerViewModel trigger in _currentTriggers)
            {
                output.AddRange(trigger.Validate(_expressionValidator));
            }

            return output;
        }



        /// <summary>
        ///     Фиксация изменений
        /// </summary>
        public void CommitChanges(IEnumerable<string> tags, DateTime now)
        {
            // Each view model commits first, so GetTrigger returns the edited trigger before the
            // service stores the set.
            foreach (TriggerViewModel trigger in _currentTriggers)
                trigger.CommitChanges();

            // Passes the own triggers in display order for this type, with the current user's
            // name, the save tags and the time.
            _triggersService.UpdateTriggersForType(EntityType, _currentTriggers.Select(t => t.GetTrigger()), UserRepository.GetCurrentUser().UserName, tags, now);
        }

        /// <summary>
        ///     Редактировать значение
        /// </summary>
        /// <typeparam name="T">Тип значения</typeparam>
        /// <param name="editorForm">Окно редактора</param>
        /// <param name="editor">Редактор</param>
        /// <param name="valueGetter">Получить новое значение</param>
        /// <param name="valueSetter">Установить новое значение</param>
        public void EditValue<T>(Window editorForm, IMetapropertyValueEditor<T> editor, Func<T> valueGetter, Action<T> valueSetter)
        {
            // Seeds the editor with the current value and writes back only when the dialog returns
            // true. False or null leaves the value untouched.
            editor.Value = valueGetter.Invoke();
            bool? result = _uiApplicationService.ShowWpfDialog(editorForm);

            if (result == true)
            {
                valueSetter.Invoke(editor.Value);
            }
        }

        public IEnumerable<PropertyDefinitionBase> GetAdditionalPropertyDefinitions()
        {
            return _triggersViewModelFactory.GetAdditionalPropertyDefinitions();
        }


        public ExpressionToPropertyMapViewModel ShowExpressionToPropertyMapViewModelEditor(ExpressionToPropertyMapViewModel expressionToPropertyMapViewModel)
        {
            // The control edits the given view model through its DataContext.
            ExpressionToPropertyMapControl expressionToPropertyMapControl = new ExpressionToPropertyMapControl
            {
                DataContext = expressionToPropertyMapViewModel
            };
            DalritorDialogResult result = _uiApplicationService.ShowDialog(expressionToPropertyMapControl,
                 "Редактирование параметров");
            // On OK the same instance is returned. Otherwise the result is null.
            if (result == DalritorDialogResult.OK)
            {
                return expressionToPropertyMapViewModel;
            }
            return null;
        }
        #endregion
    }
}
