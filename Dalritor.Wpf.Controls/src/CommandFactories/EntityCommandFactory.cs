/*
 * Turns entity operations requested from the user interface into dialogs, tabs and data changes:
 * adding, editing, viewing and removing entities, picking entities from a list, and showing an
 * entity's change log, revisions and access rights. The public add, edit and view commands cast
 * the generic command context to a concrete type and throw ArgumentException on a mismatch. They
 * then reach the editor form factory through VisualizeEntity, which stops on deleted entities and
 * loads partially loaded ones first. Removal asks for confirmation, with a second prompt for
 * cascade deletion, deletes through the UI entity manager, then refreshes the active control,
 * closes tabs of the removed entities, clears current data and drops their recent actions. Rights
 * editing loads and applies rights in two long operations around a modal dialog, and the services
 * it uses come from the constructor and are only read afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Scheduler;
using NLog;
using Dalritor.Common.Resource;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Security;
using Dalritor.DataStruct.Meta;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Commands.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Wpf.Controls.Log;
using Dalritor.Wpf.Controls.RecentActions;
using Dalritor.Wpf.Controls.Security;
using Dalritor.Wpf.Controls.Tree;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Commands.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.CommandFactories
{
    /// <summary>
    /// Реализует фабрику команд пользовательского интерфейса для операций над объектами базы данных.
    /// </summary>
    public class EntityCommandFactory : IEntityCommandFactory
    {
        #region Private Fields

        /// <summary>
        /// Менеджер объектов.
        /// </summary>
        private readonly IEntityManager _entityManager;

        /// <summary>
        /// Пользовательский интерфейс приложения.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;

        /// <summary>
        /// Фабрика формы редактирования WPF.
        /// </summary>
        private readonly IEditorFormFactory _editorFormWpfFactory;

        /// <summary>
        /// Репозиторий пользователей программы.
        /// </summary>
        private readonly ISysUserRepository _sysUserRepository;

        /// <summary>
        /// Фабрика таблицы объектов.
        /// </summary>
        private readonly IEntitiesGridFactory _entitiesFactory;

        /// <summary>
        /// Сервис доступа к определению базы данных.
        /// </summary>
        private readonly IDataStructService _dataStructService;

        /// <summary>
        /// Интерфейс службы вычисления выражений.
        /// </summary>
        private readonly IExpressionEvaluator _expressionEvaluator;

        /// <summary>
        /// Сервис последних действий для операций над объектами.
        /// </summary>
        private readonly IEntityEditRecentActionService _entityEditRecentActionService;

        /// <summary>
        /// Фабрика репозиториев сущностей.
        /// </summary>
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;

        /// <summary>
        /// Интерфейс сервиса работы с правами на объекты.
        /// </summary>
        private readonly ISecurityService _securityService;

        /// <summary>
        /// Интерфейс сервиса, содержащего методы вычисления и разбора для выражений.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;

        /// <summary>
        /// Сервис управления командами пользовательского интерфейса.
        /// </summary>
        private readonly ICommandsConfigurationService _commandsConfigurationService;

        /// <summary>
        /// Сервис работы с формами представления списка сущности.
        /// </summary>
        private readonly IListViewSettingsService _listViewSettingsService;

        /// <summary>
        /// Сервис работы с текущим объектом показа.
        /// </summary>
        private readonly ICurrentDataService _currentDataService;

        /// <summary>
        /// Интерфейс менеджер объектов для пользовательского приложения.
        /// </summary>
        private readonly IUIEntityManager _uiEntityManager;

        /// <summary>
        /// Исполнитель для длительных операций.
        /// </summary>
        private readonly ILongOperationExecutor _longOperationExecutor;
        #endregion

        #region Constructors

        /// <summary>
        /// Each service is stored as passed, with no checks, so a missing dependency shows up only
        /// when a method that uses it runs.
        /// </summary>
        public EntityCommandFactory(
            IEntityManager entityManager,
            IUIApplicationService uiApplicationService,
            IEditorFormFactory editorFormWpfFactory,
            ISysUserRepository sysUserRepository,
            IEntitiesGridFactory entitiesFactory,
            IDataStructService dataStructService,
            IExpressionEvaluator expressionEvaluator,
            IEntityEditRecentActionService entityEditRecentActionService,
            IEntityRepositoryFactory entityRepositoryFactory,
            ISecurityService securityService,
            IExpressionParsing expressionParsing,
            ICommandsConfigurationService commandsConfigurationService,
            IListViewSettingsService listViewSettingsService,
            ICurrentDataService currentDataService,
            IUIEntityManager uiEntityManager,
            ILongOperationExecutor longOperationExecutor)
        {
            _entityManager = entityManager;
            _uiApplicationService = uiApplicationService;
            _editorFormWpfFactory = editorFormWpfFactory;
            _sysUserRepository = sysUserRepository;
            _entitiesFactory = entitiesFactory;
            _dataStructService = dataStructService;
            _expressionEvaluator = expressionEvaluator;
            _entityEditRecentActionService = entityEditRecentActionService;
            _entityRepositoryFactory = entityRepositoryFactory;
            _securityService = securityService;
            _expressionParsing = expressionParsing;
            _commandsConfigurationService = commandsConfigurationService;
            _listViewSettingsService = listViewSettingsService;
            _currentDataService = currentDataService;
            _uiEntityManager = uiEntityManager;
            _longOperationExecutor = longOperationExecutor;
        }

        #endregion

        #region Other Methods/Commands

        /// <summary>
        /// Отображает информацию для сущности.
        /// </summary>
        /// <param name="entityContext">Контекст сущности для выполнения операций с выбранной сущностью.</param>
        /// <param name="allowEdit"></param>
        protected bool VisualizeEntity(EntityEditCommandContext entityContext, bool allowEdit)
        {
            // Shared path for edit and view. A deleted entity gets an informational message and
            // false, so no form opens and callers skip their refresh.
            var entity = entityContext.Entity;
            if (entity.IsDeleted)
            {
                _uiApplicationService.ShowInfo(string.Format(Dalritor.Common.Resource.Properties.Resources.CommandAbort_EntityDeleted
                    , entity));
                return false;
            }
            // Only entities that already exist in the database and are not fully loaded are
            // reloaded, because a new entity has nothing to load. The returned value is not used;
            // the call is made before the entity reaches the form.
            if (!entity.IsNew && !entity.IsFullLoaded)
            {
                _entityManager.GetEntity(entity.UID, entity.EntityType, true, true);
            }
            // Hands over to the three-argument overload, which goes straight to the editor form
            // factory.
            return VisualizeEntity(entityContext, allowEdit, entity);
        }

        /// <summary>
        /// Добавляет новый объект в базу данных и обновляет пользовательский интерфейс.
        /// </summary>
        /// <param name="context">Контекст сущности для выполнения операций с выбранной сущностью.</param>
        /// <exception cref="System.ArgumentException">Ошибка конвертации параметра</exception>
        public bool AddEntity(IEntityCommandContext context)
        {
            // Any context other than EntityAddCommandContext raises ArgumentException, with the
            // text context as its message.
            var addCommandContext = context as EntityAddCommandContext;
            if (addCommandContext == null)
            {
                throw new ArgumentException("context");
            }
            // The active control is taken before the form opens. It is refreshed with
            // RefreshFormDb.WhenNotChanged only when the add succeeded and the control supports
            // refreshing.
            var parentRefreshableControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl;
            // The cast makes overload resolution pick the private EntityAddCommandContext
            // overload; without it, this call would recurse into the public method.
            bool result = AddEntity((EntityAddCommandContext)context);
            if (result && parentRefreshableControl != null)
            {
                parentRefreshableControl.Refresh(true, RefreshFormDb.WhenNotChanged);
            }
            return result;
        }

        /// <summary>
        /// Creates the new entity, presets it from the context's filter expression, checks it
        /// against the data filter and opens it in an editable form. Returns false when the filter
        /// cannot be met.
        /// </summary>
        private bool AddEntity(EntityAddCommandContext entityContext)
        {
            // A constant expression whose value is false marks a filter that no new entity can
            // satisfy, so the add stops before anything is created. Example: Value false shows the
            // profile-filter error and returns false; Value true, a non-bool value or any other
            // expression type lets the add continue.
            var emptyExpression = entityContext.Expression as ConstantExpression;
            if (emptyExpression != null && emptyExpression.Value is bool && (bool)emptyExpression.Value == false)
            {
                _uiApplicationService.ShowError(Properties.Resources.AddCommand_ProfileFilterInsatisfiedMessage);
                return false;
            }
            // The new entity is put on the context before the filter check, so the caller can read
            // it afterwards even when the add is then rejected.
            IEntity addedEntity = _entityManager.CreateEntity(entityContext.EntityType);
            entityContext.AddedEntity = addedEntity;
            if (entityContext.Expression != null)
            {
                // Applies the filter's values to the new entity, then checks the result. The
                // property that still breaks the filter is named in the error by its display name,
                // and the entity is not shown.
                entityContext.Expression.ApplyTo(addedEntity);
                IRuntimePropertyInfo unsatisfiedProperty;
                if (!addedEntity.IsSatisfiedDataFilter(_expressionParsing, _expressionEvaluator, out unsatisfiedProperty))
                {
                    _uiApplicationService.ShowError(string.Format(Dalritor.Common.Resource.Properties.Resources.AddCommand_DataFilterInsatisfiedMessage, unsatisfiedProperty.GetDisplayName()));                    
                    return false;
                }           
            }
            // Calls the three-argument overload directly, skipping the deleted and load checks,
            // which do not apply to an entity that was just created. Editing is always allowed
            // here.
            return VisualizeEntity(entityContext, true, addedEntity);
        }

        /// <summary>
        /// Редактирует объект сущность и обновляет форму при необходимости.
        /// </summary>
        /// <param name="context">Контекст сущности для выполнения операций с выбранной сущностью.</param>
        /// <exception cref="System.ArgumentException">Ошибка конвертации параметра</exception>
        public bool EntityEdit(IEntityCommandContext context)
        {
            // Unlike AddEntity, the control to refresh comes from the context rather than from the
            // currently active control.
            EntityEditCommandContext editCommandContext = context as EntityEditCommandContext;
            if (editCommandContext == null)
            {
                throw new ArgumentException("context");
            }
            IRefreshableControl parentRefreshableControl = context.ParentRefreshableControl;
            bool result = VisualizeEntity(editCommandContext, true);
            // A recent action is logged only for a non-dialog open of a saved entity whose type is
            // not an additional type. It is logged whatever VisualizeEntity returned.
            if (editCommandContext.LogRecentAction && !editCommandContext.ShowDialog && !editCommandContext.Entity.IsNew && !editCommandContext.Entity.EntityType.IsAdditionalEntityType())
                _entityEditRecentActionService.LogAction(editCommandContext, isEdit: true);
            // Only a successful dialog edit refreshes the parent control, with RefreshFormDb.No;
            // an edit opened outside a dialog gets no refresh here.
            if (result && editCommandContext.ShowDialog)
            {
                if (parentRefreshableControl != null)
                {
                    parentRefreshableControl.Refresh(true, RefreshFormDb.No);
                }
            }
            return result;
        }

        /// <summary>
        /// Открывает объект для просмотра свойств и выполнения операций.
        /// </summary>
        /// <param name="context">Контекст сущности для выполнения операций с выбранной сущностью.</param>
        /// <exception cref="System.ArgumentException">Ошибка конвертации параметра</exception>
        public bool ViewEntity(IEntityCommandContext context)
        {
            // Same cast and flow as EntityEdit, but with editing disabled, the recent action
            // logged with isEdit false, and no control refreshed afterwards.
            EntityEditCommandContext viewCommandContext = context as EntityEditCommandContext;
            if (viewCommandContext == null)
            {
                throw new ArgumentException("context");
            }

            bool result = VisualizeEntity(viewCommandContext, false);
            if (viewCommandContext.LogRecentAction && !viewCommandContext.ShowDialog && !viewCommandContext.Entity.IsNew && !viewCommandContext.Entity.EntityType.IsAdditionalEntityType())
                _entityEditRecentActionService.LogAction(viewCommandContext, isEdit: false);
            return result;
        }

        /// <summary>
        /// Запрашивает у пользователя подтверждение удаления и удаляет объект/объекты при ответе положительном.
        /// </summary>
        /// <param name="entities">Удаляемые объекты.</param>
        ///  /// <param name="refreshSaveCalculatedPropertiesEntities">Объекты, которые необходимо обновить и сохранить вычисляемые свойства перед удалением .</param>
        private bool RemoveEntities(IEnumerable<IEntity> entities, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities, Action removeAction = null)
        {
            // Returns false, deleting nothing, in three cases: the list is null or empty, the user
            // declines the removal, or the user declines the cascade prompt. The cascade prompt
            // uses the type of the first entity for the whole set.
            if (entities == null || !entities.Any())
            {
                return false;
            }
            if (!_uiApplicationService.ShowRemovalConfirmation(entities))
            {
                return false;
            }           
            if (CascadeDeletionRefused(entities.First().EntityType, Dalritor.Common.Resource.Properties.Resources.BaseActions_RemoveWindowCaption))
            {
                return false;
            }
            try
            {
                // A supplied removeAction takes the place of the UI entity manager's delete.
                // Otherwise the manager's result is returned as is, with
                // refreshSaveCalculatedPropertiesEntities passed along.
                if (removeAction != null)
                {
                    removeAction();
                }
                else
                {
                    return _uiEntityManager.DeleteEntities(entities, refreshSaveCalculatedPropertiesEntities, true);
                }
                
            }
            catch (CancelSaveEntityException exception)
            {
                // A cancel raised during the save or delete is reported as a warning with the
                // exception's message instead of propagating to the caller.
                _uiApplicationService.ShowMessage(exception.Message, Dalritor.Common.Resource.Properties.Resources.Messages_WarningCaption);
            }
            catch (CancelDeleteEntityException exception)
            {
                _uiApplicationService.ShowMessage(exception.Message, Dalritor.Common.Resource.Properties.Resources.Messages_WarningCaption);
            }
            // Reached after a supplied removeAction ran, or after either cancel warning was shown.
            return true;
        }

        /// <summary>
        /// Returns true only when the entity type has cascade-deleted types and the user declines
        /// the follow-up prompt, which lists them next to the type's caption. A type with a null or
        /// empty cascade caption list never prompts and returns false.
        /// </summary>
        private bool CascadeDeletionRefused(EntityType entityType, string dialogCaption)
        {
            string cascadeDelTypes = EntityTypeHelper.GetCascadeDeleteEntityTypeCaptions(entityType);
            if (cascadeDelTypes.IsNullOrEmpty())
                return false;
            var msg = string.Format(Dalritor.Common.Resource.Properties.Resources.BaseWarnings_BeforeRemoveRelatedObjectsQuestion,
                entityType.GetCaption(),
                cascadeDelTypes);
            return !_uiApplicationService.ShowRemovalConfirmation(msg);
        }

        /// <summary>
        /// Interface wrapper around Remove that discards its result.
        /// </summary>
        public void RemoveEntities(IEnumerable<IEntity> context)
        {
            Remove(context);
        }

        /// <summary>
        /// Запрашивает у пользователя подтверждение удаления и удаляет объект/объекты при ответе положительном.
        /// </summary>
        /// <param name="context">Удаляемые объекты.</param>
        public bool Remove(IEnumerable<IEntity> context, Action removeAction = null)
        {
            // The active control is read before any prompt. When it is refreshable, its entities
            // are passed down as those whose calculated properties are refreshed and saved before
            // deletion; otherwise null is passed.
            IRefreshableControl parentRefreshableControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl;

            var allEntitiesForRefresh = 
                parentRefreshableControl != null ? parentRefreshableControl.GetRefreshableEntities() : null;

            var deleted = RemoveEntities(context, allEntitiesForRefresh, removeAction);
            // Post-delete steps run only when the private RemoveEntities returned true: refresh
            // the control with RefreshFormDb.WhenNotChanged, close tabs of the removed entities,
            // clear current data if it shows any of them, and delete their recent actions.
            if (deleted)
            {
                if (parentRefreshableControl != null)
                {
                    parentRefreshableControl.Refresh(true, RefreshFormDb.WhenNotChanged);
                }

                ControlHelper.CloseDeletedEntitiesTabs(context, _uiApplicationService);

                CurrentDataObject currentData = _currentDataService.GetCurrentData();
                // Collects the loaded entities of the current data plus its own entity, without
                // adding it twice. With no current data the list is empty and nothing is cleared.
                var currentEntities = (currentData?.GetLoadedEntities())?.ToList() ?? new List<IEntity>();

                if (currentData?.Entity != null && !currentEntities.Contains(currentData.Entity))
                    currentEntities.Add(currentData.Entity);

                if (currentEntities.Any())
                {
                    // Current data is cleared when any removed entity is among them. Example: with
                    // current entities A and B and removed entities B and C, the intersection is
                    // B, so ClearCurrentData is called; removing only C leaves current data
                    // untouched.
                    IEntity[] avaiableedEntities = currentEntities.Intersect(context).ToArray();
                    if (avaiableedEntities.Any())
                    {
                        currentEntities.RemoveMany(avaiableedEntities);
                        _currentDataService.ClearCurrentData();
                    }
                }


                // Удаляем последние действия над объектом
                foreach (IEntity entity in context)
                {
                    _entityEditRecentActionService.DeleteActionsForEntity(entity);
                }

            }

            return deleted;
        }

        /// <summary>
        /// Passes straight to the editor form factory, without the deleted and load checks of the
        /// two-argument overload.
        /// </summary>
        public bool VisualizeEntity(IEntityCommandContext entityContext, bool allowEdit, IEntity entity)
        {
            return _editorFormWpfFactory.VisualizeEntity(entityContext, allowEdit, entity);
        }

        /// <summary>
        /// Выбирает сущности из списка сущностей.
        /// </summary>
        /// <param name="entitiesRepository">Репозиторий, отвечающий за управление и получением коллекции сущностей.</param>
        /// <param name="selectMode">Множественный выбор.</param>
        /// <param name="selectedValues">Выделенные значения.</param>
        /// <param name="displayProperty">Свойство для отображения сущности оносительно которого производить сортировку и поиск.</param>
        /// <param name="parentPropertyInfo">Родительское свойство. Если допустимо отключение родительских веток,
        /// то перенос выделения между деревьями не выполняется.</param>
        /// <param name="showOnlyDisplayProperty">Отображать только часть таблицы отвечающую за свойство отображения.</param>
        /// <param name="searchEnabled">Признак доступности поиска.</param>
        /// <param name="customTitle">Пользовательская подпись окна.</param>
        public IEnumerable<IEntity> SelectEntitiesFromList(IEntitiesRepository<IEntity> entitiesRepository,
            MultiSelectMode selectMode,
            IEnumerable<IEntity> selectedValues,
            IRuntimePropertyInfo displayProperty,
            IRuntimePropertyInfo parentPropertyInfo,
            bool showOnlyDisplayProperty,
            bool searchEnabled,
            string customTitle = null)
        {
            // Three fixed flags follow searchEnabled in the factory call, and the selection result
            // is unwrapped to its entities.
            var entities = _editorFormWpfFactory.SelectEntitiesFromList(entitiesRepository, selectMode, selectedValues, displayProperty, parentPropertyInfo, showOnlyDisplayProperty, searchEnabled, false, false, true, customTitle).SelectedEntities;

            // When the factory returns no SelectedEntities, the result is null rather than an
            // empty sequence.
            return entities?.Select(ev => ev.Entity);
        }


        /// <summary>
        /// Отображает окно с историей действий над сущностью
        /// </summary>
        /// <param name="entity"></param>
        public void ShowEntityLog(IEntity entity)
        {
            // The control id derived from the entity keeps one log tab per entity, so a repeated
            // request only activates the tab that is already open.
            string controlId = ControlHelper.GetEntityLogControlId(entity);
            if (!_uiApplicationService.IsControlShowed(controlId))
            {
                var itemVm = new LogViewControlViewModel(_sysUserRepository, _entitiesFactory, _dataStructService,
                    _entityRepositoryFactory, _listViewSettingsService);

                // Binds the log to this entity before the column list is trimmed and the view and
                // search are set up.
                itemVm.Object = new LogObject(entity);

                // Удаляем колонку "объект" из таблицы представления
                var objectColumn = itemVm.LogListViewSettings.View.Properties.FirstOrDefault(prop => prop.PropertyPathName == "Entity");
                // The Entity column is dropped only if the view settings contain it, since the log
                // is built for a single entity.
                if (objectColumn != null)
                {
                    itemVm.LogListViewSettings.View.Properties.Remove(objectColumn);
                }

                var itemView = new LogViewControl(itemVm);
                // The search runs once the view exists, so the tab is shown with its rows already
                // requested.
                itemVm.SearchCommand.Execute(null);

                // The tab icon comes from the icon name configured for the ShowChanges command: an
                // icon name X gives the path Image/new_dalritor/X_16.png.
                var commandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.ShowChanges.ToString());
                // The caption is stored on the view-model as GridCaption and then reused as the
                // tab title.
                itemVm.GridCaption = string.Format(Dalritor.Common.Resource.Properties.Resources.ShowEntityLogCommand_ControlCaption, entity);
                ImageSource newTabImage = ImageResourceHelper.GetImage("Image/new_dalritor/" + commandDescription.IconName + "_16.png");
                _uiApplicationService.ShowControlOnTab(controlId, itemView, itemVm.GridCaption, true, newTabImage);
            }
            else
            {
                _uiApplicationService.ActivateControl(controlId);
            }
        }



        /// <summary>
        /// Отображает список ревизий объекта.
        /// </summary>
        /// <param name="entity">Entity.</param>
        public void ShowRevisions(IEntity entity)
        {
            // An entity type without version control gets an information dialog naming the type,
            // and no tab is opened.
            if (!VersionControlMetaProperty.GetVersionControl(entity.EntityType))
            {
                _uiApplicationService.ShowMessageDialog(
                    string.Format(Properties.Resources.ShowHistoryInfo_VersionControlIsOff, entity.EntityType),
                    Dalritor.Common.Resource.Properties.Resources.Common_Information);

                return;
            }

            string controlId = ControlHelper.GetRevisionsControlId(entity);
            EntityHistoryViewControl entityHistoryView;
            // An open control under this id is reused and pointed at the new entity. If the
            // control under that id is of another type, the method returns without activating
            // anything.
            var existingControl = _uiApplicationService.GetControlByName<System.Windows.Controls.UserControl>(controlId);
            if (existingControl != null)
            {
                entityHistoryView = existingControl as EntityHistoryViewControl;
                if (entityHistoryView == null)
                    return;
                entityHistoryView.Entity = entity;
            }
            else
            {
                // A new history control is created, bound to the entity and shown on its own tab
                // with a fixed icon.
                entityHistoryView = new EntityHistoryViewControl(_entityManager, _uiApplicationService);
                entityHistoryView.Entity = entity;
                _uiApplicationService.ShowControlOnTab(controlId, entityHistoryView,
                    string.Format(Dalritor.Common.Resource.Properties.Resources.ObjectVersionManagement_ControlCaption, entity), true, ImageResourceHelper.GetImage("Image/new_dalritor/showRevisions2_16.png"));
            }
            // Both the reused control and the new one end up activated.
            _uiApplicationService.ActivateControl(controlId);
        }

        /// <summary>
        /// Four conditions must all hold: the Edit security right, no Edit prohibit flag on the
        /// type, no read-only state from the entity's expression, and an entity that is not
        /// deleted. Example: prohibit flags Edit|Delete give (flags &amp; Edit) == Edit, so result
        /// is false and editing is denied even with the right.
        /// </summary>
        public bool CanEditEntity(IEntity entity)
        {
            var result = true;

            var isReadOnly = false;

            ProhibitFlags prohibitAttribute = ReadOnlyMetaProperty.GetProhibitAttribute(entity.EntityType);

            result &= (prohibitAttribute & ProhibitFlags.Edit) != ProhibitFlags.Edit;

            isReadOnly |= entity.IsReadOnly(_expressionEvaluator, _expressionParsing);

            return _securityService.IsSecurityAllowed(entity, SecurityRightTypes.Edit) &&
                    !isReadOnly && !entity.IsDeleted &&
                    result;
        }

        /// <summary>
        /// Опеределяет возможность просмотра сущности
        /// </summary>
        /// <param name="entity"></param>
        public bool CanViewEntity(IEntity entity)
        {
            // Viewing needs only the View security right and an entity that is not deleted.
            // Prohibit flags and read-only state are not consulted.
            return _securityService.IsSecurityAllowed(entity, SecurityRightTypes.View) && !entity.IsDeleted;
        }

        /// <summary>
        /// Replays a recent action in the mode it was recorded with. Both targets throw
        /// ArgumentException unless the context is an EntityEditCommandContext, and both may log a
        /// new recent action.
        /// </summary>
        public void ExecuteEntityEditRecentAction(RecentEntityEditCommandContext entityEditCommandContext)
        {
            if (entityEditCommandContext.AllowEdit)
            {
                this.EntityEdit(entityEditCommandContext);
            }
            else
            {
                this.ViewEntity(entityEditCommandContext);
            }
        }

        /// <summary>
        /// Открывает форму для выставления в объекте или объектах , гил указан список, прав на доступ.
        /// </summary>
        /// <param name="contextObject"></param>
        public async void EditRights(EditRightCommandContext contextObject)
        {
            ///Проверка на существование доступа к справочнику прав доступа
            if (!_securityService.IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Edit))
                return;

            // проверяем объект данных внутри контекста команды
            // либо присланный объект
            object context = contextObject.Context;
            // Without the Edit right on the security object itself, the method returns above
            // without any message. The target is unwrapped in two steps: DataEventArgs yields its
            // Data, and a repository yields its entities.
            var dataEventArgs = context as DataEventArgs<object>;
            object contextTargetObject = dataEventArgs != null ? dataEventArgs.Data : context;

            object targetObject;
            if (contextTargetObject is IEntitiesRepository<IEntity> rep)
                targetObject = rep.GetEntities();
            else
                targetObject = contextTargetObject;

            // An enumerable target is turned into an array. With one item its name is shown, with
            // more items only the count is used, and a non-enumerable or empty target is named
            // itself. Custom security objects are named by Description, everything else by
            // ToString.
            var objects = (targetObject as IEnumerable)?.Cast<object>().ToArray();
            var arrayLength = 0;
            var itemDisplayName = string.Empty;
            if (objects != null && objects.Any())
            {
                arrayLength = objects.Length;
                if (objects.Length == 1)
                {
                    var cso = objects.First() as CustomSecurityObject;
                    itemDisplayName = cso == null ? objects.First().ToString() : cso.Description;
                }
            }
            else
            {
                var cso = targetObject as CustomSecurityObject;
                itemDisplayName = cso == null ? targetObject.ToString() : cso.Description;
            }

            // формируем контрол
            var viewModel = new EditRightsControlViewModel(true, _securityService, _sysUserRepository, _uiApplicationService);

            // Rights are loaded in a long operation. More than one object gives a determinate
            // progress range from 0 to the count, for example 0 to 25 for 25 objects; otherwise
            // the bar is indeterminate and titled with the item name. The lambda's return value of
            // 1 is not used here.
            await _longOperationExecutor.ExecuteTaskAsync(statusUpdate =>
            {
                if (arrayLength > 1)
                {
                    statusUpdate.Title = $"Загрузка прав доступа для {arrayLength} объектов.";
                    statusUpdate.Indeterminate = false;
                    statusUpdate.SetRange(0, arrayLength);
                }
                else
                {
                    statusUpdate.Title = $"Загрузка прав доступа для {itemDisplayName}";
                    statusUpdate.Indeterminate = true;
                }
                    viewModel.RefreshData(targetObject, statusUpdate);
                return 1;
            });
            // Set after loading: the view-model does not apply changes by itself and hides its own
            // buttons, and the dialog below supplies OK and Cancel.
            viewModel.AutoApply = false;
            viewModel.ShowButtonsPanel = false;
            var control = new EditRightsControl { DataContext = viewModel };

            // Формируем заголовок окна
            string title = arrayLength > 1 ?
                string.Format(Properties.Resources.EditRightsControl_TitleForList, arrayLength) :
                string.Format(Properties.Resources.EditRightsControl_Title, itemDisplayName);

            // отображаем окно
            if (_uiApplicationService.ShowDialog(control,
                title,
                ButtonsType.OkCancel,
                true,
                false,
                false,  null , null,
                ImageResourceHelper.GetImage("Image/new_dalritor/Edit_rights_for_choosen_object_16.png")) == DalritorDialogResult.Yes)
            {
                // Changes are written only when the dialog returns Yes, in a second long
                // operation; any other result leaves them unapplied.
                await _longOperationExecutor.ExecuteTaskAsync(statusUpdate =>
                {
                    viewModel.Apply(statusUpdate);
                    return 1;
                });
            }
        }
        #endregion
    }
}
