/*
 * Builds and opens the interactive maintenance-and-repair plan. The inspections command logs a
 * start entry and pre-fills one Parameters2Model with default dates, view settings, lookup lists
 * from the plan controller, and the line stations and warehouses read from the model. It then runs
 * a three-step wizard over that same model. If the wizard returns false, a cancel entry is logged;
 * otherwise the plan view model is built inside a long operation and shown on a new tab. The
 * second wizard step gets no ready view model, only a callback that rebuilds the offered objects
 * from the model's OrgStructureElements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DevExpress.XtraScheduler;
using JetBrains.Annotations;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Common.Resource;
using Dalritor.ModelServices;
using Dalritor.Toir.Controls.InteractivePlans;
using Dalritor.Toir.Controls.InteractivePlans.AdditionalParametersSelect;
using Dalritor.Toir.Controls.InteractivePlans.BaseRealToirObjectsSelect;
using Dalritor.Toir.Controls.InteractivePlans.LineStationsSelect;
using Dalritor.Toir.Controls.InteractivePlans.SchedulerWizardPage;
using Dalritor.Toir.Controls.WizardHelper;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.InteractivePlans;
using Dalritor.Toir.Entities.Log;
using Dalritor.Toir.Entities.Models.InteractivePlans;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using IEntityManager = Dalritor.Core.DataStruct.IEntityManager;

namespace Dalritor.Toir.Controls.Commands
{
    /// <summary>
    /// Команды интерактивного плана.
    /// </summary>
    public class InteractivePlanCommands : IInteractivePlanCommands
    {
        #region Поля и свойства

        /// <summary>
        /// Services received from the constructor. Most are used here only to be forwarded to
        /// InteractivePlan2ViewModel; the log, data-structure, entity-manager, controller, UI,
        /// command-factory and long-operation services are also called directly.
        /// </summary>
        private readonly IModelLogService _modelLogService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IInteractivePlan2Controller _interactivePlan2Controller;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntitiesCommandFactory _entitiesCommandFactory;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IConfigurationService _configurationService;
        private readonly IModelEntityFactory _modelEntityFactory;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly ILongOperationExecutor _longOperationExecutor;
        #endregion

        #region Конструкторы и методы конфигурации

        /// <summary>
        /// Конструктор.
        /// </summary>
        public InteractivePlanCommands(
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IConfigurationService configurationService,
            IModelEntityFactory modelEntityFactory,
            IModelLogService modelLogService,
            ISqlAdapter sqlAdapter,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IExpressionEvaluator expressionEvaluator,
            ISysUserRepository sysUserRepository,
            IInteractivePlan2Controller interactivePlan2Controller,
            IExpressionParsing expressionParsing,
            IEntityCommandFactory entityCommandFactory,
            IEntitiesCommandFactory entitiesCommandFactory,
            IUIEntityManager uiEntityManager,
            ILongOperationExecutor longOperationExecutor
        )
        {
            // Each dependency is stored as given, with no checks, so a missing service only
            // surfaces when a member that uses it runs.
            _modelLogService = modelLogService;
            _sqlAdapter = sqlAdapter;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _sysUserRepository = sysUserRepository;
            _interactivePlan2Controller = interactivePlan2Controller;
            _expressionParsing = expressionParsing;
            _entityCommandFactory = entityCommandFactory;
            _entitiesCommandFactory = entitiesCommandFactory;
            _uiEntityManager = uiEntityManager;
            _longOperationExecutor = longOperationExecutor;

            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _configurationService = configurationService;
            _modelEntityFactory = modelEntityFactory;
        }

        #endregion

        #region IInteractivePlanCommands implementation

        /// <summary>
        /// Команда "Интерактивный план проведения ТО и Р".
        /// </summary>
        public async void ShowInteractivePlanOfTechnicalInspections()
        {
            // Start-stage log entry; the only other entry this method writes is the UserCancel
            // stage when the wizard is not finished.
            _modelLogService.AddLogAction(LogAction.InteractivePlan,
                ToirLogMessage.GetMessage(ToirLogAction.InteractivePlanOfTechInspections, ToirLogActionStage.Start));

            // The model resolves entity types by their names, such as the line station and
            // warehouse types below.
            var model = _dataStructService.GetModel();

            // Выбираем только линейные станции и склады
            var retrieveOptions = new RetrieveOptions<BaseOrgStructureElement>(_dataStructService.GetModel())
            {
                PossibleChildTypes = new[]
                {
                    model.GetEntityType("Linejnaya_stanciya"),
                    model.GetEntityType("Sklad")
                }
            };

            // Name and the two reference properties are requested up front, so the loaded
            // org-structure elements come with them.
            retrieveOptions.AddPropertyToLoad("Name", null, true);
            retrieveOptions.AddPropertyToLoad("Klass_elementa_orgstrukturi", true, true);
            retrieveOptions.AddPropertyToLoad("Vishestoyaschij_element_orgstrukturi", true, true);

            // Default window: for a current day D, StartDateTime is D minus 7 days at midnight and
            // Date is D plus one calendar month at midnight, shown as a full week.
            var parametersModel = new Parameters2Model
            {
                StartDateTime = DateTime.Now.Date.AddDays(-7),
                Date = DateTime.Now.Date.AddMonths(1),
                ViewType = SchedulerViewTypeEnum.FullWeek
            };

            // The controller's lookup lists are copied into the model so that the wizard pages
            // work from the same shared instance.
            parametersModel.KindsOfOperationsSets.AddRange(_interactivePlan2Controller.GetKindsOfOperationsSource());
            var groupsOToirObjectsSource = _interactivePlan2Controller.GetGroupsOfToirObjectsSource();
            parametersModel.GroupsOfToirObjects.AddRange(groupsOToirObjectsSource);
            //Загрузим список этапов обработки
            parametersModel.ProcessStages.AddRange(_interactivePlan2Controller
                .GetProcessStagesSource().ToList());
            // Preset filters: every start-date status and grouping by place of work.
            parametersModel.StartDateStatus = StartDateStatusEnum.All;
            parametersModel.SelectedResourceType = ResourceTypeEnum.ConductPlace;
            // All matching line stations and warehouses go into ExcludedOrgStructureElements; this
            // method adds nothing to OrgStructureElements.
            var lineStations = _entityManager.GetEntities<BaseOrgStructureElement>(retrieveOptions);
            parametersModel.ExcludedOrgStructureElements.AddRange(lineStations);

            // The wizard starts at step 0 and edits parametersModel in place, so the view model
            // built below sees the user's choices.
            var res = RunTechnicalInspectionsWizard(parametersModel);
            if (!res)
            {
                _modelLogService.AddLogAction(LogAction.InteractivePlan,
                    ToirLogMessage.GetMessage(ToirLogAction.InteractivePlanOfTechInspections, ToirLogActionStage.UserCancel));
                return;
            }

            // Assigned inside the delegate so it is still available after the await; it stays null
            // if the delegate never completes.
            InteractivePlan2ViewModel linestationsviewmodel = null;
            // The method is async void, so its caller returns at this await and is not told when
            // the tab opens or if loading fails.
            await _longOperationExecutor.ExecuteTaskAsync<bool>(update =>
            {
                // No progress value is known, so an indeterminate indicator with a title is shown
                // while the view model loads.
                update.Indeterminate = true;
                update.Title = "Загрузка интерактивного плана";
                // GroupType and IntervalCount are set by the initializer after the constructor has
                // run with the filled parameters model.
                linestationsviewmodel = new InteractivePlan2ViewModel(parametersModel,
                    _uiApplicationService,
                    _securityService, _configurationService,
                    _modelEntityFactory, _modelLogService,
                    _sqlAdapter, _dataStructService,
                    _entityManager,
                    _expressionEvaluator,
                    _sysUserRepository,
                    _interactivePlan2Controller,
                    _expressionParsing,
                    _entityCommandFactory,
                    _entitiesCommandFactory,
                    _uiEntityManager,
                    _longOperationExecutor)
                { GroupType = SchedulerGroupType.Resource, IntervalCount = 12 };
                // The bool result only satisfies the generic signature; the caller ignores it.
                return true;
            });

            // Guards against opening a tab with no data context when the view model was not
            // created.
            if (linestationsviewmodel == null)
                return;

            // A fresh GUID with dashes turned into underscores gives each call its own id, for
            // example "interactivePlanTI" followed by 32 hex digits in five underscore-separated
            // groups, so every run opens a separate tab.
            var tabId = "interactivePlanTI" + System.Guid.NewGuid().ToString().Replace('-', '_');
            // The same id serves as the control's ControlId and as the tab key.
            var control = new InteractivePlan2Control(_entityCommandFactory) { DataContext = linestationsviewmodel, ControlId = tabId };

            _uiApplicationService.ShowControlOnTab(tabId, control, linestationsviewmodel.Title, true, linestationsviewmodel.Icon, true);
        }

        /// <summary>
        /// Запуск помощника по созданию интерактивного плана
        /// </summary>
        /// <returns>True, если пользователь нажал кнопку завершить.</returns>
        /// 
        internal bool RunTechnicalInspectionsWizard(Parameters2Model parametersModel, int initialStep = 0)
        {
            // Forms and view models are created anew on each run, so nothing is carried over
            // between wizards except what parametersModel holds.
            var lineStationsSelectViewModel = new LineStationsSelect2ViewModel(parametersModel);
            var lineStationsSelectForm = new LineStationsSelect2Form(true, false);
            var baseRealToirObjectsSelectForm = new BaseRealToirObjectsSelect2Form(false, false);
            var additionalParametersSelectViewModel =
                new AdditionalParametersSelect2ViewModel(parametersModel,
                    _interactivePlan2Controller);
            var additionalParametersSelectForm = new AdditionalParametersSelect2Form(false, true);

            // Step order: org-structure selection, then object selection, then additional
            // parameters. The middle step has no view model and gets one from
            // BaseRealToirObjectsSelectFormDataGet.
            var steps = new[]
            {
                new WizardStepContext(lineStationsSelectForm, lineStationsSelectViewModel, null),
                new WizardStepContext(baseRealToirObjectsSelectForm, null, BaseRealToirObjectsSelectFormDataGet),
                new WizardStepContext(additionalParametersSelectForm, additionalParametersSelectViewModel, null)
            };

            // A negative initialStep opens the last step: -1 gives steps.Length - 1 = 2. Zero or
            // positive values are passed through unchanged.
            var scheduleChartsWizardWindow = new SchedulerWizardWindow();
            return scheduleChartsWizardWindow.Run(steps, parametersModel, _uiApplicationService,
                initialStep < 0 ? steps.Length - 1 : initialStep);
        }

        /// <summary>
        /// Получение данных, требуемых для выполнения шага интерактивного плана
        /// </summary>
        /// <param name="context">Контекст.</param>
        /// <param name="resultViewModel">Результирующий ViewModel.</param>
        private void BaseRealToirObjectsSelectFormDataGet(object context, out ViewModelBase resultViewModel)
        {
            // The cast assumes the context is a Parameters2Model; any other object throws
            // InvalidCastException.
            var parametersModel = (Parameters2Model)context;
            var orgStructureElements = parametersModel.OrgStructureElements;
            var includedToirObjects = new List<BaseRealToirObject>();
            // Only Warehouse and LinearStation elements feed the lookups; selected elements of
            // other types contribute no objects.
            var selectedWarehouses = orgStructureElements.OfType<Warehouse>();
            var NotArkAggregates = GetAgregatiNonArk(selectedWarehouses).ToList();
            var selectedLinejnayastancia = orgStructureElements.OfType<LinearStation>();
            var NotArkVS = GetVozdushnieSudaNonArk(selectedLinejnayastancia).ToList();
            // The offered list is aircraft first, then aggregates.
            includedToirObjects.AddRange(NotArkVS);
            includedToirObjects.AddRange(NotArkAggregates);
            // The current selection is copied to an array before Clear, because the intersection
            // below would otherwise run against the already emptied collection.
            var currentlyIncludedToirObjects = parametersModel.IncludedToirObjects.ToArray();
            parametersModel.IncludedToirObjects.Clear();
            // Only previous choices that are still offered stay included. Example: included {A, B}
            // and now offered {B, C} give Included {B} and Excluded {C}.
            parametersModel.IncludedToirObjects.AddRange(includedToirObjects.Intersect(currentlyIncludedToirObjects));
            parametersModel.ExcludedToirObjects.Clear();
            // Everything offered but not included becomes excluded, so the two lists together
            // always equal the offered set.
            parametersModel.ExcludedToirObjects.AddRange(includedToirObjects.Except(parametersModel.IncludedToirObjects));

            // A new view model is built on each call over the updated model.
            resultViewModel = new BaseRealToirObjectsSelect2ViewModel(parametersModel);
        }

        /// <summary>
        ///     Возвращает коллекцию объектов ДЕИ - агрегатов, которые не установлены ни на одном ВС
        /// </summary>
        /// <param name="selectedWarehouses">Выбранные уже склады. Если null, то получаем вообще все агрегаты, не на ВС
        ///     установленные.</param>
        /// <returns>Коллекцию объектов ДЕИ - агрегатов.</returns>
        private IEnumerable<BazovoeOsnovnoeIzdelieVS> GetAgregatiNonArk(IEnumerable<Warehouse> selectedWarehouses)
        {
            // The type is resolved by name so that its subtypes can be listed for retrieval.
            var entityType = _dataStructService.GetModel().GetEntityType("Bazovoe_resursnoe_izdelie_VS");
            // Only items whose Ustanovlen_na_VS is null are loaded, across the type and all its
            // child types, with display names of reference properties.
            var retrieveOptions =
                new RetrieveOptions<BazovoeOsnovnoeIzdelieVS>(_dataStructService.GetModel())
                {
                    Filter = Expression.IsNull(Expression.EntityProperty("Ustanovlen_na_VS")),
                    PossibleChildTypes = entityType.GetChildTypesAndSelf(),
                    LoadReferencePropertyDisplayNames = true
                };
            // Storage place and repair type are loaded together with the name, for display in the
            // selection step.
            retrieveOptions.AddProperties(entityType, new List<string>
            {
                "Name",
                "Mesto_hraneniya",
                "Tipovoj_objekt_remonta",
            });

            // With a selection, &= adds a storage-place condition to the not-installed filter.
            // Passing null skips this and keeps every uninstalled item.
            if (selectedWarehouses != null)
                retrieveOptions.Filter &= Expression.In(
                    Expression.EntityProperty("Mesto_hraneniya"),
                    selectedWarehouses.Cast<IEntity>().ToArray());

            return _entityManager.GetEntities(retrieveOptions);
        }

        /// <summary>
        /// Gets the aircraft stored at the given line stations.
        /// </summary>
        /// <param name="selectedLineStations">
        /// The selected line stations. If null, all aircraft are returned.
        /// </param>
        /// <returns>
        /// The collection of aircraft.
        /// </returns>
        private IEnumerable<Aircraft> GetVozdushnieSudaNonArk(IEnumerable<LinearStation> selectedLineStations)
        {
            // Unlike the aggregate query, there is no base filter here, so null input returns
            // every aircraft.
            var retrieveOptions =
                new RetrieveOptions<Aircraft>(_dataStructService.GetModel())
                {
                    LoadReferencePropertyDisplayNames = true
                };

            // The same three properties as for aggregates are requested, but the properties come
            // from the "VS" type only.
            retrieveOptions.AddProperties(
                _dataStructService.GetModel().GetEntityType("VS"),
                new List<string>
                {
                    "Name",
                    "Mesto_hraneniya",
                    "Tipovoj_objekt_remonta"
                });

            // Filter is assigned rather than combined, because no earlier condition exists.
            if (selectedLineStations != null)
                retrieveOptions.Filter = Expression.In(
                    Expression.EntityProperty("Mesto_hraneniya"),
                    selectedLineStations.Cast<IEntity>().ToArray());

            return _entityManager.GetEntities(retrieveOptions);
        }



        /// <summary>
        /// Команда "Интерактивный план проведения работ".
        /// </summary>
        public void ShowInteractivePlanOfRepairs()
        {
            // Only shows a message; no plan is opened.
            _uiApplicationService.ShowMessage("Не готово");
        }

        #endregion
    }
}
