/*
 * Drives a form that edits or views one entity: it builds the caption and icon, offers Refresh and
 * Save commands by name, and reports the current data context. The child layout view model's
 * EntityChanged and CurrentDataChanged events become title updates, re-checks of SaveCommand and
 * this class's own CurrentDataChanged. Saving runs an optional callback, entity validation, an
 * optional list-filter check and the entity manager, then re-announces title, icon and change
 * state. A weak subscription to active-control changes clears the stored list context when the
 * form itself becomes active, and Dispose removes that subscription and the child data handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.ModalDialog;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.Wpf.Controls.EditorForm
{
    /// <summary>
    ///     Вью-модель для формы редактирования сущности.
    /// </summary>
    public class EntityEditControlViewModel : ViewModelBase, IChangeableRibbonControl, System.Windows.IWeakEventListener
    {
        private readonly IEntity _entity;
        private readonly string _customTitle;
        private readonly bool _allowEdit;
        /// <summary>
        /// Data context of the list that is active inside the form. The child view model sets it,
        /// and it is cleared to null when the form itself becomes the active control, so
        /// GetCurrentDataObject reports either that list or the bare form.
        /// </summary>
        private BaseEntityListDataContext _listDataContext;
        private readonly IRefreshableControl _parentControl;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly FormDataType _formDataType;
        private readonly IExpressionValidator _expressionValidator;
        private readonly LayoutControlViewModel _childViewModel;
        private readonly bool _needSave;
        private readonly bool _needValidation;
        /// <summary>
        /// Filter of the list the entity came from; in SaveChanges, a valid entity that does not
        /// satisfy it needs the user's confirmation before it is saved.
        /// </summary>
        private readonly Expression _listFilter;
        /// <summary>
        /// When this callback returns false, SaveChanges stops before validation and reports
        /// failure.
        /// </summary>
        private readonly Func<bool> _beforeSaveAction;
        /// <summary>
        /// Parent's refresh delegate, taken once in the constructor; it is null when there is no
        /// parent, so each call through it is null-guarded.
        /// </summary>
        private readonly Action<bool, RefreshFormDb> _refreshAction;
        private readonly IExpressionConverter _expressionConverter;

        /// <summary>
        ///     Конструктор.
        /// </summary>
        /// <param name="entity">Редактируемые объекты.</param>
        /// <param name="customTitle">Заголовок формы.</param>
        /// <param name="allowEdit">Редактируемая форма или нет.</param>
        /// <param name="parentControl">Интерфейс для обновления родительского контейнера.</param>
        /// <param name="uiApplicationService">Интерфейс работы с элементами пользовательского интерфейса.</param>
        /// <param name="expressionEvaluator">Калькулятор функцималов</param>
        /// <param name="expressionParsing">Парсер выражений</param>
        /// <param name="childViewModel">Модель контейнера с элементами формы</param>
        /// <param name="uiEntityManager">Менеджер по работе с сущностями</param>
        /// <param name="formDataType">Тип формы</param>
        /// <param name="expressionValidator">Валидатор выражений</param>
        /// <param name="needValidation">Признак необходимости проверки объекта на валидность</param>
        /// <param name="needSave">Признак необходимости сохранять изменения</param>
        /// <param name="listFilter">Фильтр списка</param>
        /// <param name="beforeSaveAction">Действия перед сохранением</param>
        public EntityEditControlViewModel(IEntity entity,
                                          string customTitle,
                                          bool allowEdit,
                                          IRefreshableControl parentControl,
                                          IUIApplicationService uiApplicationService,
                                          IExpressionEvaluator expressionEvaluator,
                                          IExpressionParsing expressionParsing,
                                          LayoutControlViewModel childViewModel,
                                          IUIEntityManager uiEntityManager,
                                          IExpressionConverter expressionConverter,
                                          FormDataType formDataType,
                                          IExpressionValidator expressionValidator,
                                          bool needValidation = true,
                                          bool needSave = true,
                                          Expression listFilter = null,
                                          Func<bool> beforeSaveAction = null)
        {
            _entity = entity;
            _customTitle = customTitle;
            _allowEdit = allowEdit;
            _parentControl = parentControl;
            // With a null parentControl both the parent and its refresh action stay null, and the
            // form then refreshes only itself.
            _refreshAction = parentControl?.GetRefreshAction();
            _uiApplicationService = uiApplicationService;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _childViewModel = childViewModel;
            _uiEntityManager = uiEntityManager;
            _formDataType = formDataType;
            _expressionValidator = expressionValidator;
            _expressionConverter = expressionConverter;

            _needSave = needSave;
            _needValidation = needValidation;
            _listFilter = listFilter;
            _beforeSaveAction = beforeSaveAction;

            // Any entity change can alter the '*' marker in Title and the IsChanged part of the
            // save condition, so both are re-announced together.
            childViewModel.EntityChanged += (sender, e) =>
                                            {
                                                OnTitleChanged();
                                                SaveCommand.OnCanExecuteChanged(null);
                                            };
            childViewModel.CurrentDataChanged += ChildViewModel_CurrentDataChanged;
            // The weak registration keeps the application service from holding this view model
            // alive; Dispose removes it again.
            DalritorActiveControlChangedEventManager.AddListener(_uiApplicationService, this);

            // This command always reloads from the database and does not refresh the parent; it is
            // disabled for additional entity types.
            RefreshCommand = new RelayCommand(() =>
                                              {
                                                  Refresh(false, RefreshFormDb.Yes);
                                              },
                                              () => !_entity.EntityType.IsAdditionalEntityType());

            // After a successful save the parent is refreshed with WhenNotChanged, so it reloads
            // from the database only where it has no unsaved edits of its own. Save is enabled
            // only when saving was requested, CanSave holds and there are changes.
            SaveCommand = new RelayCommand(() =>
                                           {
                                               RefreshFormDb refreshFromDb = RefreshFormDb.WhenNotChanged;
                                               if (SaveChanges())
                                               {
                                                   _refreshAction?.Invoke(true, refreshFromDb);
                                               }
                                           },
                                           () => _needSave && CanSave && IsChanged);
        }

        /// <summary>
        ///     Обработчик события смены активного элемента управления ВМ-элементов дизайнера.
        /// </summary>
        private void _uiApplicationService_DalritorActiveControlChanged()
        {
            System.Windows.DependencyObject currActiveControl = _uiApplicationService.GetCurrentActiveControl();

            bool dataContextIsContentTab = false;
            // Only a FrameworkElement whose DataContext is this view model means the form itself
            // became active; any other control leaves the list context as it is.
            if (currActiveControl is System.Windows.FrameworkElement castControl)
            {
                dataContextIsContentTab = castControl.DataContext == this;
            }
            if (dataContextIsContentTab)
            {
                // Notifies only when a list context was actually set, so activating the form again
                // and again raises nothing after the first time.
                if (_listDataContext != null)
                {
                    _listDataContext = null;
                    CurrentDataChanged?.Invoke();
                }
            }
        }

        /// <summary>
        ///     Обработчик события смены активного ДЗХ формы
        /// </summary>
        private void ChildViewModel_CurrentDataChanged(BaseEntityListDataContext listDataContext)
        {
            // Stores the list context reported by the child, which may be null, and passes the
            // change on to this class's CurrentDataChanged subscribers.
            _listDataContext = listDataContext;
            CurrentDataChanged?.Invoke();
        }

        /// <summary>
        ///     Возвращает список сущностей, которые будут перезагружены при сохранении.
        /// </summary>
        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            // The edited entity comes first; the parent's entities are appended with
            // AddRangeDistinct, so an entity the parent also returns is not listed twice.
            List<IEntity> refreshableEntities = new List<IEntity>() { _entity };
            if (_parentControl != null)
            {
                refreshableEntities.AddRangeDistinct(_parentControl.GetRefreshableEntities());
            }

            return refreshableEntities;
        }

        /// <summary>
        ///     Команда обновления
        /// </summary>
        public RelayCommand RefreshCommand { get; }

        /// <summary>
        ///     Действие для обновления
        /// </summary>
        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            // Hands out the Refresh(bool, RefreshFormDb) overload as a delegate; a child form
            // built with this view model as its parent stores it and calls it after its own save.
            return Refresh;
        }

        /// <summary>
        ///     Обработчик события смены наименования
        /// </summary>
        private void OnTitleChanged()
        {
            // Only UiPropertyChanged is raised here; WPF bindings to Title are not notified by
            // this method.
            UiPropertyChanged?.Invoke(nameof(Title));
        }

        #region Implementation of IChangeableRibbonControl

        /// <summary>
        ///     Заголовок
        /// </summary>
        public string Title
        {
            get
            {
                // A non-empty custom title replaces the whole caption, including the '*' change
                // marker.
                if (!string.IsNullOrEmpty(_customTitle))
                {
                    return _customTitle;
                }

                string entityDisplayString = _entity.ToString();
                // When the entity's ToString is empty, the type's display name with the UID in
                // brackets is used instead; a type shown as Order with UID 42 gives "Order [42]".
                string title = !string.IsNullOrEmpty(entityDisplayString)
                                   ? entityDisplayString
                                   : $"{_entity.EntityType.DisplayName} [{_entity.UID}]";

                // A new entity of an ordinary type gets an adding caption built from the type
                // caption; every other entity gets an edit or view prefix, chosen by _allowEdit,
                // in front of the title.
                string caption = _entity.IsNew && !_entity.EntityType.IsAdditionalEntityType()
                                     ? $"Добавление {_entity.EntityType.GetCaption()}"
                                     : (_allowEdit ? "Редактирование " : "Просмотр ") + title;

                // The leading '*' marks unsaved changes, so the caption has to be re-announced
                // whenever IsChanged may have flipped.
                return (IsChanged ? "*" : "") + caption;
            }
        }

        /// <summary>
        ///     Иконка
        /// </summary>
        public System.Windows.Media.ImageSource Icon
        {
            get
            {
                return UIObjectInfo.GetInfo(_entity).Icon;
            }
        }

        /// <summary>
        ///     Событие для оповещения об изменении полей для обновления представления.
        /// </summary>
        public event Action<string> UiPropertyChanged;

        /// <summary>
        ///     Сохранить изменения.
        /// </summary>
        public bool SaveChanges()
        {
            // With neither validation nor saving requested, the method reports success without
            // touching the entity; if only one flag is false, validation below still runs.
            if (!_needValidation && !_needSave)
            {
                return true;
            }

            if (_beforeSaveAction != null && !_beforeSaveAction.Invoke())
            {
                return false;
            }
            BrokenRuleArgs args = new BrokenRuleArgs();
            // Validate returns true when no rule is broken; otherwise args says whether the broken
            // rules are errors or warnings, which the else branch handles.
            if (_entity.Validate(_expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator, args))
            {
                // The list filter is checked only for an entity that passed validation, and an
                // empty filter is skipped.
                if (_listFilter != null && !_listFilter.IsEmpty())
                {
                    string sourceString;
                    object result = _expressionEvaluator.Evaluate(_listFilter, _entity, out sourceString);
                    bool allowSave;
                    // A null result or true means the entity matches; any other value, including
                    // false or a non-boolean, asks the user whether to save anyway, showing the
                    // filter in display form. Answering No ends the method with false.
                    if (result == null || (result is bool && (bool)result))
                    {
                        allowSave = true;
                    }
                    else
                    {
                        allowSave = _uiApplicationService.ShowMessageDialog(
                                        string.Format(
                                            Resources.CreatedObjectDoesNotMatchFilter,
                                            _expressionConverter.ExpressionSystemToDisplay(
                                                _listFilter,
                                                new EntityTypeContext(_entity.EntityType))),
                                        Resources.Warning,
                                        Dalritor.Core.Components.ButtonsType.YesNo,
                                        Dalritor.Core.Components.IconType.Warning) == Dalritor.Core.Components.DalritorDialogResult.Yes;
                    }

                    if (!allowSave)
                    {
                        return false;
                    }
                }

                if (_needSave)
                {
                    // An entity that is itself a sequence of entities is saved as all its members;
                    // otherwise it is saved alone. The parent's refreshable entities go along with
                    // the call, and a null result means the save failed.
                    if (_uiEntityManager.SaveEntities(
                            (_entity as IEnumerable<IEntity>)?.ToArray() ?? new[] { _entity },
                            true,
                            true,
                            _parentControl?.GetRefreshableEntities()) == null)
                    {
                        return false;
                    }

                    // After a successful save the child view model is notified with
                    // RefreshFormDb.Yes.
                    _childViewModel.OnEntityPropertyChanged(RefreshFormDb.Yes);
                }
            }
            else
            {
                // Errors always block the save: their description is shown and false is returned.
                if (args.IsError)
                {
                    _uiApplicationService.ShowError(args.Description);
                    return false;
                }

                // Warnings let the user choose Continue to save anyway when saving is enabled;
                // with saving disabled they are only shown and the method returns false. If args
                // is neither an error nor a warning, control falls through to the notifications
                // below.
                if (args.IsWarning)
                {
                    if (_needSave)
                    {
                        string message = args.Description + Environment.NewLine + Resources.Validation_ContinueSaving;
                        if (_uiApplicationService.ShowMessageDialog(
                                message,
                                Resources.Validation_ContinueSaving,
                                Dalritor.Core.Components.ButtonsType.ContinueCancel,
                                Dalritor.Core.Components.IconType.Question) == Dalritor.Core.Components.DalritorDialogResult.Continue)
                        {
                            // The confirmed save passes only the entity itself in a one-element
                            // array; a null result again means the save failed.
                            if (_uiEntityManager.SaveEntities(
                                    new[] { _entity },
                                    true,
                                    true,
                                    _parentControl?.GetRefreshableEntities()) == null)
                            {
                                return false;
                            }

                            _childViewModel.OnEntityPropertyChanged(RefreshFormDb.Yes);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        _uiApplicationService.ShowMessage(
                            args.Description,
                            Resources.Messages_WarningCaption,
                            Dalritor.Core.Components.ButtonsType.Ok,
                            Dalritor.Core.Components.IconType.Warning);
                        return false;
                    }
                }
            }

            // Both the WPF PropertyChanged and UiPropertyChanged are raised, so bindings and
            // ribbon listeners alike see the new title, now without '*', and icon.
            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(Icon));
            OnPropertyChanged(nameof(IsChanged));
            if (UiPropertyChanged != null)
            {
                UiPropertyChanged(nameof(Title));
                UiPropertyChanged(nameof(Icon));
            }
            // The data context is re-announced because saving can change the entity seen through
            // GetCurrentDataObject.
            CurrentDataChanged?.Invoke();
            return true;
        }

        /// <summary>
        ///     Отменить изменения.
        /// </summary>
        public void RejectChanges()
        {
            _entity.RejectChanges();
        }

        /// <summary>
        ///     Возвращает или устанавливает признак изменённости данных.
        /// </summary>
        public bool IsChanged => !_entity.IsDeleted && _entity.IsChanged;

        #endregion

        #region Overrides of IChangeableControl

        /// <summary>
        ///     Возможность сохранить
        /// </summary>
        public bool CanSave => !_entity.IsDeleted && !_entity.EntityType.IsAdditionalEntityType()
                               && !_childViewModel.HasValidationError;

        #endregion

        /// <summary>
        ///     Команда сохранения
        /// </summary>
        public RelayCommand SaveCommand { get; }

        #region Implementation of IRefreshableControl

        /// <summary>
        ///     Отображение изменяемого объекта
        /// </summary>
        public string ChangebleObjectDisplayName => _entity.GetPresentationString();

        /// <summary>
        ///     Обновление формы и данных в ней
        /// </summary>
        /// <param name="refreshParent">Обновлять список</param>
        /// <param name="refreshFromDb">Обновлять из базы</param>
        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            // A deleted entity closes its window or tab and skips the refresh.
            if (CloseIfEntityDeleted())
            {
                return;
            }
            // Yes always reloads from the database; WhenNotChanged reloads only when the entity
            // has no local edits, so unsaved input is not overwritten; No never reloads.
            if (refreshFromDb == RefreshFormDb.Yes
                || refreshFromDb == RefreshFormDb.WhenNotChanged && !_entity.IsChanged)
            {
                // With no EntityManager the reload is skipped, but the child view model is still
                // notified and refreshed below.
                _entity.EntityManager?.RefreshEntity(_entity);
            }

            _childViewModel.OnEntityPropertyChanged(refreshFromDb);

            _childViewModel.Refresh();

            if (UiPropertyChanged != null)
            {
                UiPropertyChanged(nameof(Title));
                UiPropertyChanged(nameof(Icon));
            }

            // The parent is refreshed with the same reload mode; RefreshCommand passes false and
            // so stops here.
            if (refreshParent)
            {
                _refreshAction?.Invoke(refreshParent, refreshFromDb);
            }

            // Checked again after the reload and refreshes, since the entity may now be marked
            // deleted.
            CloseIfEntityDeleted();
        }

        /// <summary>
        ///     Обновление формы и данных в ней
        /// </summary>
        /// <param name="updatedProperties">Обновлять список</param>
        public void Refresh(IEnumerable<string> updatedProperties)
        {
            _childViewModel.OnEntityPropertiesChanged(updatedProperties);
        }

        /// <summary>
        /// Returns true whenever the entity is deleted, after closing what shows it: the active
        /// modal window if it hosts this view model, otherwise the entity's tabs through
        /// ControlHelper.
        /// </summary>
        private bool CloseIfEntityDeleted()
        {
            if (!_entity.IsDeleted)
            {
                return false;
            }
            System.Windows.Window activeWindow = System.Windows.Application.Current.Windows.OfType<System.Windows.Window>().SingleOrDefault(x => x.IsActive);
            // The main window is never closed here; in that case the entity's tabs are closed
            // instead.
            if (activeWindow != null && !Equals(activeWindow, System.Windows.Application.Current.MainWindow))
            {
                // Only a modal dialog whose content has this view model as DataContext is closed,
                // after telling the user that the entity was deleted.
                System.Windows.FrameworkElement element = (activeWindow as IModalDialog)?.GetViewModel()?.Content as System.Windows.FrameworkElement;
                if (element != null && element.DataContext == this)
                {
                    _uiApplicationService.ShowInfo(String.Format(Resources.EntityWasDeletedWindowsWillBeClosed, _entity));
                    activeWindow.Close();
                    return true;
                }
            }
            ControlHelper.CloseDeletedEntitiesTabs(new[] { _entity }, _uiApplicationService);
            return true;
        }

        #endregion

        #region Implementation of ICommandsControlViewModel

        /// <summary>
        ///     Получить все комнды. Ключ - название команды (вычавть из перечисления CommandName)
        /// </summary>
        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            // Keys are the names of CommandName members, so a caller can look up the Refresh and
            // Save commands by name.
            return new Dictionary<string, RelayCommand>
            {
                { CommandName.Refresh.ToString(), RefreshCommand },
                { CommandName.Save.ToString(), SaveCommand }
            };
        }

        #endregion

        #region Implementation of ICurrentDataProvider

        /// <summary>
        /// Получить объект текущего ДЗХ
        /// </summary>
        public CurrentDataObject GetCurrentDataObject()
        {
            // Combines the entity, the form type and the active list context, which is null when
            // the form itself is active; IsInEdit follows _allowEdit.
            return new CurrentDataObject(
                new FormDataContext(_entity, _formDataType, _listDataContext) { IsInEdit = _allowEdit });
        }

        /// <summary>
        /// Событие для оповещения об изменении ДЗХ
        /// </summary>
        public event Action CurrentDataChanged;

        #endregion

        /// <summary>
        /// Removes the child's CurrentDataChanged handler and the weak active-control listener
        /// added in the constructor.
        /// </summary>
        public void Dispose()
        {
            _childViewModel.CurrentDataChanged -= ChildViewModel_CurrentDataChanged;
            DalritorActiveControlChangedEventManager.RemoveListener(_uiApplicationService, this);
        }

        #region Implementation of IWeakEventListener

        /// <summary>
        ///     WeakEventManager для события <see cref="_uiApplicationService.DalritorActiveControlChanged" />
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Only events from DalritorActiveControlChangedEventManager are handled; returning
            // false for any other manager type tells WPF the event was not handled here.
            if (managerType == typeof(DalritorActiveControlChangedEventManager))
            {
                _uiApplicationService_DalritorActiveControlChanged();
                return true;
            }
            return false;
        }

        #endregion
    }
}
