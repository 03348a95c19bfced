/*
 * Carries out the user-interface commands for aircraft, equipment items, their structure,
 * certificates, planning and maintenance lists. Most commands follow one pattern. A Start stage is
 * logged, then the user is asked through a dialog or a message. On cancel the command logs
 * UserCancel and returns; otherwise it makes the change through a controller, the specificator or
 * the entity manager, logs Finish, Error or Exception, and refreshes the active workspace control.
 * The class keeps no state besides the injected services. It forwards them to the view models and
 * editors it creates and passes itself where they need the command set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Toir.Controls.AutomaticNewPlanning;
using Dalritor.Toir.Controls.CertificateEditor;
using Dalritor.Toir.Controls.CountersAndResources;
using Dalritor.Toir.Controls.EditDetailStructure;
using Dalritor.Toir.Controls.EditRecordingStartDate;
using Dalritor.Toir.Controls.EditStandartDetailStructure;
using Dalritor.Toir.Controls.FinalizeSpecification;
using Dalritor.Toir.Controls.InitialDischargeEditor;
using Dalritor.Toir.Controls.SelectAircraftModification;
using Dalritor.Toir.Controls.SelectDetailPlacement;
using Dalritor.Toir.Controls.Specification;
using Dalritor.Toir.Controls.StandardDetailDuplicates;
using Dalritor.Toir.Controls.UninstallAiki;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers;
using Dalritor.Toir.Entities.Controllers.AutomaticNewPlanning;
using Dalritor.Toir.Entities.Controllers.EditCountersAndResources;
using Dalritor.Toir.Entities.Controllers.EditDetailStructure;
using Dalritor.Toir.Entities.Controllers.InitialDetailDischargeEditor;
using Dalritor.Toir.Entities.Controllers.InstallAiki;
using Dalritor.Toir.Entities.Controllers.SelectStandartCertificate;
using Dalritor.Toir.Entities.Controllers.StandardDetailDuplicates;
using Dalritor.Toir.Entities.Controllers.UninstallAiki;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.Exceptions;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Log;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.Logic.Specificator;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Dialogs.DateChoosingForm;
using Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm;
using Dalritor.Wpf.Controls.EditorForm;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Toir.Controls.Commands
{
    /// <summary>
    /// Команды работы с ВС, АиКИ, их составом и справками, доступные через пользовательский
    /// интерфейс: каждая открывает свою форму, выполняет операцию через контроллер или
    /// спецификатор и пишет ход операции в журнал.
    /// </summary>
    public class GuiAircraftCommands : IGuiAircraftCommands
    {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IModelLogService _modelLogService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IEditorFormFactory _editorFormFactory;
        private readonly IWpfContextMenuService _wpfContextMenuService;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;
        /// <summary>
        /// Used by RunLongOperation and passed to the planning and duplicate-list view models.
        /// </summary>
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IStructureProvider _structureProvider;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Builds aircraft structures and answers place and completeness questions for several
        /// commands below.
        /// </summary>
        private readonly ISpecificator _specificator;
        private readonly ISpecificatorGsm _specificatorGsm;
        private readonly IInstallAikiController _installAikiController;
        private readonly IUninstallAikiController _uninstallAikiController;
        private readonly IEditDetailStructureController _editDetailStructureController;
        private readonly IEditCountersAndResourcesController _editCountersAndResourcesController;
        private readonly IInitialDetailDischargeEditorController _initialDetailDischargeEditorController;
        private readonly IAutomaticNewPlanningController _automaticNewPlanningController;
        private readonly ICertificateEditorController _certificateEditorController;
        private readonly IFlightController _flightController;
        private readonly ISelectStandartCertificateController _selectStandartCertificateController;
        private readonly IStandardDetailDuplicatesController _standardDetailDuplicatesController;

        /// <summary>
        /// The services are stored as given, without null checks.
        /// </summary>
        public GuiAircraftCommands(
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IModelLogService modelLogService,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IUIEntityManager uiEntityManager,
            IEntityCommandFactory entityCommandFactory,
            IEntityRepositoryFactory entityRepositoryFactory,
            IEditorFormFactory editorFormFactory,
            IWpfContextMenuService wpfContextMenuService,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator,
            ILongOperationExecutor longOperationExecutor,
            ISqlAdapter sqlAdapter,
            IStructureProvider structureProvider,
            IConfigurationService configurationService,
            ISpecificator specificator,
            ISpecificatorGsm specificatorGsm,
            IInstallAikiController installAikiController,
            IUninstallAikiController uninstallAikiController,
            IEditDetailStructureController editDetailStructureController,
            IEditCountersAndResourcesController editCountersAndResourcesController,
            IInitialDetailDischargeEditorController initialDetailDischargeEditorController,
            IAutomaticNewPlanningController automaticNewPlanningController,
            ICertificateEditorController certificateEditorController,
            IFlightController flightController,
            ISelectStandartCertificateController selectStandartCertificateController,
            IStandardDetailDuplicatesController standardDetailDuplicatesController)
        {
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _modelLogService = modelLogService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _uiEntityManager = uiEntityManager;
            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _editorFormFactory = editorFormFactory;
            _wpfContextMenuService = wpfContextMenuService;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
            _longOperationExecutor = longOperationExecutor;
            _sqlAdapter = sqlAdapter;
            _structureProvider = structureProvider;
            _configurationService = configurationService;
            _specificator = specificator;
            _specificatorGsm = specificatorGsm;
            _installAikiController = installAikiController;
            _uninstallAikiController = uninstallAikiController;
            _editDetailStructureController = editDetailStructureController;
            _editCountersAndResourcesController = editCountersAndResourcesController;
            _initialDetailDischargeEditorController = initialDetailDischargeEditorController;
            _automaticNewPlanningController = automaticNewPlanningController;
            _certificateEditorController = certificateEditorController;
            _flightController = flightController;
            _selectStandartCertificateController = selectStandartCertificateController;
            _standardDetailDuplicatesController = standardDetailDuplicatesController;
        }

        #region Работа с АИКИ

        /// <summary>
        /// Creates an item of equipment at the warehouse and opens it for editing; it is saved by
        /// the edit form.
        /// </summary>
        public void CreateAiki(Warehouse warehouse)
        {
            // The warehouse is logged both as target and as parameters, because the item does not
            // exist yet.
            Log(ToirLogAction.CreateAiki, ToirLogActionStage.Start, warehouse, warehouse);
            // The storage site is set before the edit dialog opens, so the new item already
            // belongs to the warehouse while it is edited.
            var aiki = _entityManager.CreateEntity<BazovoeOsnovnoeIzdelieVS>();
            aiki.StorageSite = warehouse;
            // With NeedValidate and NeedSave the edit command validates and saves through its own
            // dialog; its bool result decides the log stage and whether the control is refreshed.
            var created = _entityCommandFactory.EntityEdit(new EntityEditCommandContext
            {
                Entity = aiki,
                ShowDialog = true,
                NeedValidate = true,
                NeedSave = true
            });
            Log(ToirLogAction.CreateAiki, created ? ToirLogActionStage.Finish : ToirLogActionStage.UserCancel, aiki, warehouse);
            if (created)
            {
                RefreshActiveControl();
            }
        }

        /// <summary>
        /// Specifies an aircraft by a modification: the user picks the modification and the
        /// variants of its structure, and the specificator builds the aircraft's structure.
        /// </summary>
        public async void SpecifyAircraftV2(Aircraft aircraft)
        {
            Log(ToirLogAction.AircraftSpecification, ToirLogActionStage.Start, aircraft, aircraft);
            // The user picks from every modification the specificator offers.
            var modificationViewModel = new SelectAircraftModificationViewModel(_specificator.GetAircraftModifications());
            // Both checks are needed: the dialog must return true and the view model must hold a
            // selection.
            if (_uiApplicationService.ShowWpfDialog(new SelectAircraftModificationForm { DataContext = modificationViewModel }) != true
                || !modificationViewModel.HasResult)
            {
                Log(ToirLogAction.AircraftSpecification, ToirLogActionStage.UserCancel, aircraft, aircraft);
                return;
            }

            var modification = modificationViewModel.SelectedModification.StandardAircraftModification;
            // The confirmation is asked only when the aircraft already has a structure; an empty
            // aircraft goes straight to the specification dialog.
            if (_specificator.IsAircraftNotEmpty(aircraft)
                && _uiApplicationService.ShowMessageDialog($"Состав ВС \"{aircraft}\" будет сформирован заново. Продолжить?",
                    "Спецификация ВС", ButtonsType.YesNo, IconType.Question) != DalritorDialogResult.Yes)
            {
                Log(ToirLogAction.AircraftSpecification, ToirLogActionStage.UserCancel, aircraft, aircraft);
                return;
            }

            try
            {
                // The trees are built before the dialog, so the user picks the variants on them,
                // and the same rootNodes array is then passed to SpecifyAircraft.
                var rootNodes = _specificator.CreateChildTrees(modification, true).ToArray();
                var specificationViewModel = new SpecificationViewModel($"Спецификация ВС \"{aircraft}\" по модификации \"{modification}\"", modification, rootNodes);
                if (_uiApplicationService.ShowWpfDialog(new SpecificationForm { DataContext = specificationViewModel }) != true)
                {
                    Log(ToirLogAction.AircraftSpecification, ToirLogActionStage.UserCancel, aircraft, aircraft);
                    return;
                }

                // The specification runs under the progress window. The two callbacks change the
                // progress title as the old structure is deleted and the new one is saved.
                await RunLongOperation($"Спецификация ВС \"{aircraft}\"", status =>
                    _specificator.SpecifyAircraft(aircraft, modification, rootNodes,
                        () => status.Title = "Удаление прежнего состава",
                        () => status.Title = "Сохранение состава"));
            }
            catch (AircraftSpecificationException exception)
            {
                // Only AircraftSpecificationException is caught here; it is logged, shown, and
                // stops the command without a refresh. Other exceptions propagate.
                Log(ToirLogAction.AircraftSpecification, ToirLogActionStage.Error, aircraft, exception.Message);
                _uiApplicationService.ShowMessage(exception.Message, "Спецификация ВС", ButtonsType.Ok, IconType.Error);
                return;
            }

            Log(ToirLogAction.AircraftSpecification, ToirLogActionStage.Finish, aircraft, aircraft);
            RefreshActiveControl();
        }

        /// <summary>
        /// Installs an item from a warehouse on an aircraft: the user picks the aircraft and a
        /// vacant place of its structure with the install date.
        /// </summary>
        public void InstallAiki(BaseElementOfRealToirObjectStructure aiki)
        {
            Log(ToirLogAction.InstallAiki, ToirLogActionStage.Start, aiki, aiki);
            // Select returns null on cancel. The place is asked for only when an aircraft was
            // picked, so one null check below covers both cancellations.
            var aircraft = Select(aiki.GetSuitableAircraftsForAiki(), "Выберите ВС для установки \"" + aiki + "\"");
            // Only places the controller reports as available are listed, with the controller's
            // minimum action date as the starting date.
            var place = aircraft == null ? null : SelectPlace(_installAikiController.GetAvailablePlaces(aiki, aircraft), false,
                _installAikiController.GetTitle(aiki), _installAikiController.GetMinimumActionDateTime(aiki));
            if (place == null)
            {
                Log(ToirLogAction.InstallAiki, ToirLogActionStage.UserCancel, aiki, aiki);
                return;
            }

            // A date later than the controller's maximum action date is replaced by that maximum;
            // an earlier date is kept.
            var installDate = place.Item2 > _installAikiController.GetMaximumActionDateTime() ? _installAikiController.GetMaximumActionDateTime() : place.Item2;
            // The inventory number is taken from the item itself, and the remaining optional
            // arguments are passed as null.
            _installAikiController.Install(aiki, new SimplePlaceForDetail(place.Item1), installDate, aiki.InventoryNumber, null, null, null, null);
            // The aircraft, not the item, is logged as the parameters of the finished install.
            Log(ToirLogAction.InstallAiki, ToirLogActionStage.Finish, aiki, aircraft);
            RefreshActiveControl();
        }

        /// <summary>
        /// Installs an item into another item: the user picks the receiving item and its vacant
        /// place.
        /// </summary>
        public void InstallAikiOnAiki(BaseElementOfRealToirObjectStructure aiki)
        {
            Log(ToirLogAction.InstallAikiOnAiki, ToirLogActionStage.Start, aiki, aiki);
            var parent = Select(aiki.GetSuitableParentsForAiki(), "Выберите АиКИ, в состав которого устанавливается \"" + aiki + "\"");
            // Only vacant places of the chosen parent are listed. The date starts at today, and
            // SelectPlace raises it to now.
            var place = parent == null ? null : SelectPlace(_specificator.GetVacantPlacesForDetail(parent, aiki), false,
                "Установка \"" + aiki + "\" в \"" + parent + "\"", DateTime.Today);
            if (place == null)
            {
                Log(ToirLogAction.InstallAikiOnAiki, ToirLogActionStage.UserCancel, aiki, aiki);
                return;
            }

            var simplePlace = new SimplePlaceForDetail(place.Item1);
            // InstallAiki returns the entities it changed; they are collected into an array and
            // saved in one call.
            var entities = aiki.InstallAiki(simplePlace.RealParent, simplePlace.StructurePlacement, place.Item2, place.Item1.Aircraft, _expressionParsing).ToArray();
            _uiEntityManager.SaveEntities(entities);
            Log(ToirLogAction.InstallAikiOnAiki, ToirLogActionStage.Finish, aiki, parent);
            RefreshActiveControl();
        }

        public void UninstallAiki(IEnumerable<BaseElementOfRealToirObjectStructure> aikiGroup)
        {
            RunUninstallForm(aikiGroup.ToArray(), ToirLogAction.UninstallAiki);
        }

        public void UninstallAikiFromAiki(IEnumerable<BaseElementOfRealToirObjectStructure> aikiGroup)
        {
            RunUninstallForm(aikiGroup.ToArray(), ToirLogAction.UninstallAikiFromAiki);
        }

        public void MoveAikiToWarehouse(IEnumerable<BaseElementOfRealToirObjectStructure> aikiGroup)
        {
            RunUninstallForm(aikiGroup.ToArray(), ToirLogAction.MoveAikiToWarehouse);
        }

        /// <summary>
        /// Moves an installed item to another place of its aircraft; when the place is taken, the
        /// two items change places.
        /// </summary>
        public void ExchangeAiki(BaseElementOfRealToirObjectStructure aiki)
        {
            Log(ToirLogAction.ExchangeAiki, ToirLogActionStage.Start, aiki, aiki);
            // Only an item installed on an aircraft can be moved; the message and the Error log
            // end the command otherwise.
            var aircraft = aiki.Ustanovlen_na_VS;
            if (aircraft == null)
            {
                _uiApplicationService.ShowMessage($"\"{aiki}\" не установлен на ВС.", "Перестановка АиКИ", ButtonsType.Ok, IconType.Warning);
                Log(ToirLogAction.ExchangeAiki, ToirLogActionStage.Error, aiki, "не установлен на ВС");
                return;
            }

            // Occupied places are shown too (true), so the user can pick a taken place and swap
            // the two items.
            var place = SelectPlace(_specificator.GetAllPlacesForDetail(aircraft, aiki), true,
                "Перестановка \"" + aiki + "\"", DateTime.Today);
            if (place == null)
            {
                Log(ToirLogAction.ExchangeAiki, ToirLogActionStage.UserCancel, aiki, aiki);
                return;
            }

            var target = new SimplePlaceForDetail(place.Item1);
            try
            {
                // A place taken by another item leads to an exchange starting from the item's
                // current place. An empty place, or the item's own place, leads to a plain move.
                if (target.OccupiedBy != null && !Equals(target.OccupiedBy, aiki))
                {
                    aiki.ExchangeWithOtherAiki(_specificator.GetPlaceForDetail(aiki), target, place.Item2, _expressionParsing);
                }
                else
                {
                    aiki.MoveSilentlyToEmptyPlace(target, place.Item2, _expressionParsing);
                }
            }
            catch (AikiMovementException exception)
            {
                // Only AikiMovementException is caught; it is logged and shown, and the control is
                // not refreshed.
                Log(ToirLogAction.ExchangeAiki, ToirLogActionStage.Error, aiki, exception.Message);
                _uiApplicationService.ShowMessage(exception.Message, "Перестановка АиКИ", ButtonsType.Ok, IconType.Error);
                return;
            }

            Log(ToirLogAction.ExchangeAiki, ToirLogActionStage.Finish, aiki, target.OccupiedBy);
            RefreshActiveControl();
        }

        /// <summary>
        /// Gives an item another standard type; the components of the item made for its former
        /// type are deleted first. Returns false when nothing was changed.
        /// </summary>
        public bool SpecifyAikiV2(BaseElementOfRealToirObjectStructure aiki)
        {
            Log(ToirLogAction.AikiSpecification, ToirLogActionStage.Start, aiki, aiki);
            // The current standard object is preselected when it is of the base standard element
            // type; otherwise nothing is preselected.
            var standardObject = Select(aiki.GetSuitableStandardObjects(), "Выберите типовой объект для \"" + aiki + "\"", aiki.StandardToirObject as BazovijTipovojElementSostavaObjektaToiR);
            if (standardObject == null)
            {
                Log(ToirLogAction.AikiSpecification, ToirLogActionStage.UserCancel, aiki, aiki);
                return false;
            }

            // The confirmation is asked only when the item has components. Those components are
            // deleted before the new standard object is set, so they are gone before the type
            // changes.
            if (_specificator.IsAikiNotEmpty(aiki))
            {
                if (_uiApplicationService.ShowMessageDialog($"Состав \"{aiki}\" будет удалён. Продолжить?", "Спецификация АиКИ",
                        ButtonsType.YesNo, IconType.Question) != DalritorDialogResult.Yes)
                {
                    Log(ToirLogAction.AikiSpecification, ToirLogActionStage.UserCancel, aiki, aiki);
                    return false;
                }

                _specificator.DeleteDependingEntities(aiki, _expressionParsing);
            }

            // Setting the standard object runs after any deletion and is followed by a Finish log
            // with the chosen object.
            _specificator.SetStandartToirObject(aiki, standardObject, true);
            Log(ToirLogAction.AikiSpecification, ToirLogActionStage.Finish, aiki, standardObject);
            RefreshActiveControl();
            return true;
        }

        /// <summary>
        /// Adds to an aircraft the fuel and lubricants of its standard structure for every
        /// temperature variant.
        /// </summary>
        public void SpecifyAircraftGsm(Aircraft aircraft)
        {
            Log(ToirLogAction.SpecifyGsm, ToirLogActionStage.Start, aircraft, aircraft);
            // GSM entries are collected for every temperature-condition variant, and their count
            // is shown in the confirmation before anything is written.
            var gsms = _specificatorGsm.GetAllGsm(aircraft, _specificatorGsm.GetTemperatureConditionsVariants()).ToArray();
            if (_uiApplicationService.ShowMessageDialog($"Будет задано ГСМ ВС \"{aircraft}\": {gsms.Length}. Продолжить?", "Спецификация ГСМ",
                    ButtonsType.YesNo, IconType.Question) != DalritorDialogResult.Yes)
            {
                Log(ToirLogAction.SpecifyGsm, ToirLogActionStage.UserCancel, aircraft, aircraft);
                return;
            }

            _specificatorGsm.SpecifyGsm(aircraft, gsms);
            Log(ToirLogAction.SpecifyGsm, ToirLogActionStage.Finish, aircraft, aircraft);
            RefreshActiveControl();
        }

        /// <summary>
        /// Opens the structure of the object; returns true when changes were saved.
        /// </summary>
        public bool EditDetailStructure(BaseRealToirObject toirObject)
        {
            Log(ToirLogAction.RealDetailsEdit, ToirLogActionStage.Start, toirObject, toirObject);
            // Warehouse mode is chosen only for a structure element that is not installed on an
            // aircraft and has a storage site. Every other object uses the common mode.
            var mode = toirObject is BaseElementOfRealToirObjectStructure element && element.Ustanovlen_na_VS == null && toirObject.StorageSite != null
                ? EditDetailStructureMode.DetailOnWarehouse
                : EditDetailStructureMode.Common;
            var viewModel = new EditDetailStructureViewModel(toirObject, mode, _editDetailStructureController, _uiApplicationService,
                _securityService, _modelLogService, this, _dataStructService, _entityManager, _entityCommandFactory,
                _entityRepositoryFactory, _uiEntityManager, _expressionParsing, _wpfContextMenuService);
            var form = new EditDetailStructureForm { DataContext = viewModel };
            // The dialog's own result is not used; the outcome comes from the view model's
            // ChangesSaved flag, and no refresh is done here.
            _uiApplicationService.ShowDialog(form, $"Структура изделия {toirObject}");
            Log(ToirLogAction.RealDetailsEdit, viewModel.ChangesSaved ? ToirLogActionStage.Finish : ToirLogActionStage.UserCancel, toirObject, toirObject);
            return viewModel.ChangesSaved;
        }

        /// <summary>
        /// Opens the initial working time of the object; returns true when it was saved.
        /// </summary>
        public bool EditInitialDischarges(BaseRealToirObject toirObject, MovementHistory movementHistory, DateTime? actualDate = null)
        {
            Log(ToirLogAction.InitialDischargeEdit, ToirLogActionStage.Start, toirObject, toirObject);
            // actualDate is optional and passed on as given, null included.
            var viewModel = new InitialDischargeEditorViewModel(toirObject, movementHistory, _uiApplicationService, _securityService, this,
                _initialDetailDischargeEditorController, _expressionEvaluator, _expressionParsing, _uiEntityManager,
                _expressionConverter, _expressionValidator, actualDate);
            // The nullable dialog result is compared with true, so a null result counts as not
            // saved.
            var saved = _uiApplicationService.ShowWpfDialog(new InitialDischargeEditorForm { DataContext = viewModel }) == true;
            Log(ToirLogAction.InitialDischargeEdit, saved ? ToirLogActionStage.Finish : ToirLogActionStage.UserCancel, toirObject, toirObject);
            return saved;
        }

        public void ProlongResources(BaseRealToirObject toirObject)
        {
            // As with the other editors here, the dialog result only decides the logged stage; the
            // control is not refreshed.
            Log(ToirLogAction.ProlongResources, ToirLogActionStage.Start, toirObject, toirObject);
            var viewModel = new ProlongResourcesViewModel(toirObject, _uiApplicationService, _dataStructService, _entityManager, _expressionEvaluator,
                _editDetailStructureController, _expressionParsing, _entityCommandFactory, _entityRepositoryFactory, _uiEntityManager,
                _expressionConverter, _expressionValidator);
            var saved = _uiApplicationService.ShowWpfDialog(new ProlongResourcesForm { DataContext = viewModel }) == true;
            Log(ToirLogAction.ProlongResources, saved ? ToirLogActionStage.Finish : ToirLogActionStage.UserCancel, toirObject, toirObject);
        }

        public void EditStandardDetailStructure(BaseStandardToirObject standardToirObject)
        {
            Log(ToirLogAction.StandardDetailsEdit, ToirLogActionStage.Start, standardToirObject, standardToirObject);
            // The title is set on the view model before the form is created.
            var viewModel = new EditStandardDetailStructureViewModel(standardToirObject, _uiApplicationService, _securityService, _modelLogService,
                _dataStructService, _entityManager, _expressionEvaluator, _editCountersAndResourcesController, _expressionParsing,
                _entityCommandFactory, _entityRepositoryFactory, _uiEntityManager, _expressionConverter, _expressionValidator)
            {
                Title = $"Типовой состав {standardToirObject}"
            };
            var saved = _uiApplicationService.ShowWpfDialog(new EditStandardDetailStructureForm { DataContext = viewModel }) == true;
            Log(ToirLogAction.StandardDetailsEdit, saved ? ToirLogActionStage.Finish : ToirLogActionStage.UserCancel, standardToirObject, standardToirObject);
        }

        public void FinalizeSpecification(BaseRealToirObject toirObject)
        {
            Log(ToirLogAction.FinalizeSpecification, ToirLogActionStage.Start, toirObject, toirObject);
            var viewModel = new FinalizeSpecificationViewModel(toirObject, _uiApplicationService, _uiEntityManager);
            // The dialog only confirms; DoSave writes the data afterwards, and the end date it
            // holds is logged.
            if (_uiApplicationService.ShowWpfDialog(new FinalizeSpecificationForm { DataContext = viewModel }) != true)
            {
                Log(ToirLogAction.FinalizeSpecification, ToirLogActionStage.UserCancel, toirObject, toirObject);
                return;
            }

            viewModel.DoSave();
            Log(ToirLogAction.FinalizeSpecification, ToirLogActionStage.Finish, toirObject, viewModel.EndDateOfSpecification);
            RefreshActiveControl();
        }

        public void EditRecordingStartDate(BaseRealToirObject toirObject)
        {
            Log(ToirLogAction.EditRecordingStartDate, ToirLogActionStage.Start, toirObject, toirObject);
            var viewModel = new EditRecordingStartDateViewModel(toirObject, _uiApplicationService, _uiEntityManager);
            // The form saves the date itself when the user confirms it.
            var saved = _uiApplicationService.ShowWpfDialog(new EditRecordingStartDateForm { DataContext = viewModel }) == true;
            // The chosen start date is logged as the parameters whether or not the dialog was
            // confirmed.
            Log(ToirLogAction.EditRecordingStartDate, saved ? ToirLogActionStage.Finish : ToirLogActionStage.UserCancel, toirObject, viewModel.StartDateOfRecording);
            if (saved)
            {
                RefreshActiveControl();
            }
        }

        /// <summary>
        /// Undoes the last movement of an item by deleting its latest movement record.
        /// </summary>
        public void RevertAikiMovementHistory(BaseElementOfRealToirObjectStructure aiki)
        {
            Log(ToirLogAction.RevertAikiMovement, ToirLogActionStage.Start, aiki, aiki);
            // Only the latest movement record is taken; an item without one gets an information
            // message and an Error log entry.
            var history = aiki.GetLatestMovementHistory();
            if (history == null)
            {
                _uiApplicationService.ShowMessage($"У \"{aiki}\" нет перемещений.", "Отмена перемещения", ButtonsType.Ok, IconType.Information);
                Log(ToirLogAction.RevertAikiMovement, ToirLogActionStage.Error, aiki, "нет перемещений");
                return;
            }

            // The removal confirmation shows the record being undone.
            if (!_uiApplicationService.ShowRemovalConfirmation($"Отменить последнее перемещение \"{aiki}\" ({history})?"))
            {
                Log(ToirLogAction.RevertAikiMovement, ToirLogActionStage.UserCancel, aiki, aiki);
                return;
            }

            // Undoing is only the deletion of that record.
            _uiEntityManager.DeleteEntity(history);
            Log(ToirLogAction.RevertAikiMovement, ToirLogActionStage.Finish, aiki, history);
            RefreshActiveControl();
        }

        public void DeleteAikis(IEnumerable<BaseElementOfRealToirObjectStructure> aikis)
        {
            // The sequence is read once, so the logged names and the deleted items are the same
            // set; two items give names like "A, B".
            var aikiArray = aikis.ToArray();
            var names = string.Join(", ", aikiArray.Select(aiki => aiki.ToString()));
            Log(ToirLogAction.DeleteAikis, ToirLogActionStage.Start, names, names);
            // The confirmation receives the whole array, and nothing is deleted when it is
            // refused.
            if (!_uiApplicationService.ShowRemovalConfirmation(aikiArray))
            {
                Log(ToirLogAction.DeleteAikis, ToirLogActionStage.UserCancel, names, names);
                return;
            }

            _uiEntityManager.DeleteEntities(aikiArray);
            Log(ToirLogAction.DeleteAikis, ToirLogActionStage.Finish, names, names);
            RefreshActiveControl();
        }

        /// <summary>
        /// Recalculates the stored calculated properties of all standard objects and of the links
        /// of the standard structure.
        /// </summary>
        public async void RecalculateStandardToirStructure()
        {
            // The same text serves as both log target and parameters, since there is no single
            // object.
            const string name = "Пересчёт типового состава";
            Log(ToirLogAction.RefreshStandardStructure, ToirLogActionStage.Start, name, name);
            try
            {
                await RunLongOperation(name, status =>
                {
                    // The model and the entities are read inside the long operation, so the
                    // collection itself runs under the progress window.
                    var model = _dataStructService.GetModel();
                    var entities = BaseStandardToirObject.GetAllStandardToirObjects(_entityManager, model).Cast<IEntity>()
                        .Concat(IncludedInToirObjectStructure.GetAllStructureLinks(_entityManager, model))
                        .ToArray();
                    // No entities are passed as new; the standard objects and structure links go
                    // in the last argument with both flags false.
                    _entityManager.SaveEntities(Enumerable.Empty<IEntity>(), false, false, entities);
                });
            }
            catch (Exception exception)
            {
                // The exception is logged with the Exception stage and rethrown, so no Finish
                // entry is written.
                Log(ToirLogAction.RefreshStandardStructure, ToirLogActionStage.Exception, name, exception.Message);
                throw;
            }

            Log(ToirLogAction.RefreshStandardStructure, ToirLogActionStage.Finish, name, name);
        }

        public void DeleteAikiMovementHistory(MovementHistory history)
        {
            Log(ToirLogAction.DeleteAikiMovement, ToirLogActionStage.Start, history, history);
            // Deleting an arbitrary movement record differs from RevertAikiMovementHistory only in
            // asking about the given record.
            if (!_uiApplicationService.ShowRemovalConfirmation(history))
            {
                Log(ToirLogAction.DeleteAikiMovement, ToirLogActionStage.UserCancel, history, history);
                return;
            }

            _uiEntityManager.DeleteEntity(history);
            Log(ToirLogAction.DeleteAikiMovement, ToirLogActionStage.Finish, history, history);
            RefreshActiveControl();
        }

        #endregion

        #region Работа со структурой

        /// <summary>
        /// Checks the structure of the object against its standard structure and lists the
        /// missing mandatory components and the excess ones.
        /// </summary>
        public void CheckCompletness(BaseRealToirObject aiki)
        {
            Log(ToirLogAction.CheckCompletness, ToirLogActionStage.Start, aiki, aiki);
            // The result lists missing and excess details separately, and either list may be null.
            var result = aiki.CheckCompletness(_specificator, _expressionParsing);
            var message = new StringBuilder();
            if (result.MissingDetails != null && result.MissingDetails.Any())
            {
                message.AppendLine("Не установлены обязательные компоненты:");
                foreach (var missing in result.MissingDetails)
                {
                    // A missing detail is shown by its structure place together with the parent it
                    // belongs to.
                    message.AppendLine($"    {missing.StructurePlacement} ({missing.RealParent})");
                }
            }

            if (result.ExcessDetails != null && result.ExcessDetails.Any())
            {
                message.AppendLine("Компоненты, не предусмотренные типовым составом:");
                foreach (var excess in result.ExcessDetails)
                {
                    message.AppendLine($"    {excess}");
                }
            }

            // An empty message means both lists were empty, so the structure is complete; that
            // case gets the information icon, any finding gets the warning icon.
            _uiApplicationService.ShowMessage(message.Length == 0 ? $"Состав \"{aiki}\" комплектен." : message.ToString(),
                "Проверка комплектности", ButtonsType.Ok, message.Length == 0 ? IconType.Information : IconType.Warning);
            Log(ToirLogAction.CheckCompletness, ToirLogActionStage.Finish, aiki, aiki);
        }

        /// <summary>
        /// Checks every real object of the standard object against the standard structure and
        /// lists the incomplete ones.
        /// </summary>
        public void CheckStandardCompletness(BaseStandardToirObject standardToirObject)
        {
            Log(ToirLogAction.CheckStandardCompletness, ToirLogActionStage.Start, standardToirObject, standardToirObject);
            // The result is read into an array once because it is checked and listed more than
            // once below.
            var incomplete = standardToirObject.CheckInstancesCompletness(_specificator, _expressionParsing).ToArray();
            var message = incomplete.Any()
                ? "Некомплектные объекты:" + Environment.NewLine + string.Join(Environment.NewLine, incomplete.Select(toirObject => "    " + toirObject))
                : $"Все объекты \"{standardToirObject}\" комплектны.";
            _uiApplicationService.ShowMessage(message, "Проверка комплектности", ButtonsType.Ok, incomplete.Any() ? IconType.Warning : IconType.Information);
            Log(ToirLogAction.CheckStandardCompletness, ToirLogActionStage.Finish, standardToirObject, standardToirObject);
        }

        #endregion

        #region Работа со справками

        public void EditStandardCertificate(SpravkaTipovaya standardCertificate)
        {
            // GetEditor may return null, in which case nothing is shown or logged; when an editor
            // opens, Finish is logged whatever the user did in it.
            var editor = CreateStandardCertificateEditor().GetEditor(standardCertificate, Expression.Empty, null);
            if (editor != null)
            {
                _uiApplicationService.ShowDialog(editor, $"Типовая справка {standardCertificate}");
                Log(ToirLogAction.EditStandardCertificate, ToirLogActionStage.Finish, standardCertificate, standardCertificate);
            }
        }

        /// <summary>
        /// Creates a certificate of the aircraft by the standard certificate; without one of them
        /// the user picks it.
        /// </summary>
        public void CreateCertificate(Aircraft aircraft, SpravkaTipovaya standardCertificate)
        {
            // The filter starts empty and gains one equality condition for each argument given;
            // with both given the certificate must match the aircraft and the standard
            // certificate.
            var filter = Expression.Empty;
            if (aircraft != null)
            {
                filter &= Expression.Equal(Expression.EntityProperty(nameof(Spravka.VS)), Expression.Constant(aircraft));
            }

            if (standardCertificate != null)
            {
                filter &= Expression.Equal(Expression.EntityProperty(nameof(Spravka.Tipovaya_spravka)), Expression.Constant(standardCertificate));
            }

            // A new certificate entity is created before the editor, which receives it together
            // with the filter.
            var certificate = _entityManager.CreateEntity<Spravka>();
            var editor = CreateCertificateEditor().GetEditor(certificate, filter, null);
            if (editor == null)
            {
                return;
            }

            _uiApplicationService.ShowDialog(editor, "Новая справка о налёте");
            // The active control is refreshed after the dialog closes, whether or not anything was
            // saved.
            RefreshActiveControl();
        }

        public void EditCertificate(Spravka certificate)
        {
            ShowCertificate(certificate, CertificateEditorMode.Edit);
        }

        public void ViewCertificate(Spravka certificate)
        {
            ShowCertificate(certificate, CertificateEditorMode.View);
        }

        /// <summary>
        /// Recounts the working time of all certificates from the date (all dates when null). In
        /// console mode the errors go to the log only.
        /// </summary>
        public async void FullCertificatesDeliver(DateTime? startDate, bool consoleMode)
        {
            // No aircraft filter is given here, so every aircraft is included.
            await DeliverAll(startDate, consoleMode, null);
        }

        public async void FullCertificatesDeliverWithStartDateChoosingUI()
        {
            var viewModel = new DateChoosingViewModel
            {
                Title = "Разнесение всех справок",
                LableText = "Начальная дата разнесения:",
                AllowNullInput = true,
                NullValueText = "Все справки"
            };
            // A cancelled date dialog is logged with empty target and parameters.
            if (_uiApplicationService.ShowWpfDialog(new DateChoosingForm { DataContext = viewModel }) != true)
            {
                Log(ToirLogAction.FullCertificatesDeliver, ToirLogActionStage.UserCancel, string.Empty, string.Empty);
                return;
            }

            // A null chosen date stands for all certificates.
            await DeliverAll(viewModel.ChosenDate, false, null);
        }

        public async void TestFullCertificatesDeliverOnCertainAircraft(DateTime? startDate, bool consoleMode, string aircraftNameFilter)
        {
            await DeliverAll(startDate, consoleMode, aircraftNameFilter);
        }

        #endregion

        #region Статические операции(перед запуском пакетной генерации справок)

        /// <summary>
        /// Creates a standard certificate for the aircraft modification and opens it in the
        /// standard certificate editor.
        /// </summary>
        public void CreateStandardCertificate(StandardAircraftModification aircraftModification)
        {
            var standardCertificate = _entityManager.CreateEntity<SpravkaTipovaya>();
            // The modification is optional; without it the new standard certificate starts with no
            // modifications.
            if (aircraftModification != null)
            {
                standardCertificate.Modifikacii_VS.Add(aircraftModification);
            }

            EditStandardCertificate(standardCertificate);
        }

        public void DeliverCertificate(Spravka certificate)
        {
            Log(ToirLogAction.DeliverFlexibleCertificate, ToirLogActionStage.Start, certificate, certificate);
            // The controller does the delivery; on failure the exception is logged with the
            // Exception stage and rethrown to the caller.
            try
            {
                _certificateEditorController.DeliverCertificate(certificate);
            }
            catch (Exception exception)
            {
                Log(ToirLogAction.DeliverFlexibleCertificate, ToirLogActionStage.Exception, certificate, exception.Message);
                throw;
            }

            Log(ToirLogAction.DeliverFlexibleCertificate, ToirLogActionStage.Finish, certificate, certificate);
        }

        public void RevertCertificate(Spravka certificate)
        {
            Log(ToirLogAction.RevertFlexibleCertificate, ToirLogActionStage.Start, certificate, certificate);
            // Reverting follows the same log-and-rethrow pattern as delivering.
            try
            {
                _certificateEditorController.RevertCertificate(certificate);
            }
            catch (Exception exception)
            {
                Log(ToirLogAction.RevertFlexibleCertificate, ToirLogActionStage.Exception, certificate, exception.Message);
                throw;
            }

            Log(ToirLogAction.RevertFlexibleCertificate, ToirLogActionStage.Finish, certificate, certificate);
        }

        /// <summary>
        /// Sends a certificate back for rework: its data input is opened again. A delivered
        /// certificate is reverted first.
        /// </summary>
        public void SendCertificateToRework(Spravka certificate)
        {
            Log(ToirLogAction.SendCertificateToRework, ToirLogActionStage.Start, certificate, certificate);
            // A delivered certificate is reverted before its data input is reopened; a certificate
            // that was not delivered is only reopened.
            if (certificate.IsDelivered)
            {
                _certificateEditorController.RevertCertificate(certificate);
            }

            certificate.Vvod_dannih_zakonchen = false;
            // The flag change is saved right away, with the second argument true.
            _uiEntityManager.SaveEntity(certificate, true);
            Log(ToirLogAction.SendCertificateToRework, ToirLogActionStage.Finish, certificate, certificate);
            RefreshActiveControl();
        }

        #endregion

        #region Планирование

        public void AutomaticPlanningNew(IEnumerable<AnyToirObject> toirObjects = null)
        {
            // A null object list is passed to the view model as is.
            var viewModel = new AutomaticNewPlanningViewModel(_uiApplicationService, _automaticNewPlanningController, _dataStructService,
                _longOperationExecutor, _expressionConverter, toirObjects);
            _uiApplicationService.ShowWpfDialog(new AutomaticNewPlanning.AutomaticNewPlanningForm { DataContext = viewModel });
        }

        #endregion

        #region Обслуживание

        /// <summary>
        /// Opens the list of duplicated standard details on a tab.
        /// </summary>
        public void GetStandardDetailDuplicates()
        {
            var viewModel = new StandardDetailsDuplicatesViewModel(_uiApplicationService, _sqlAdapter, _entityManager, _dataStructService,
                _standardDetailDuplicatesController, _longOperationExecutor, _structureProvider, _configurationService);
            var view = new StandardDetailsDuplicatesView { DataContext = viewModel };
            // The export command belongs to the view, so the view is created first and its command
            // is handed to the view model.
            viewModel.ExportCommand = view.ExportCommand;
            const string controlId = "StandardDetailsDuplicates";
            // The control is shown under a fixed id and title.
            _uiApplicationService.ShowControlOnTab(controlId, view, "Дубликаты типовых изделий");
        }

        #endregion

        private CertificateEditor.CertificateEditor CreateCertificateEditor()
        {
            // A new editor is created for each call and gets this command set along with the
            // services.
            return new CertificateEditor.CertificateEditor(_uiApplicationService, _securityService, _modelLogService, this,
                _dataStructService, _entityManager, _expressionEvaluator, _certificateEditorController, _flightController,
                _selectStandartCertificateController, _expressionParsing, _entityCommandFactory, _editorFormFactory,
                _entityRepositoryFactory, _uiEntityManager, _wpfContextMenuService, _expressionConverter, _expressionValidator);
        }

        private StandardCertificateEditor.StandardCertificateEditor CreateStandardCertificateEditor()
        {
            return new StandardCertificateEditor.StandardCertificateEditor(_uiApplicationService, _modelLogService, _entityManager,
                _dataStructService, _expressionEvaluator, _expressionParsing, _uiEntityManager, _expressionConverter, _expressionValidator);
        }

        private void ShowCertificate(Spravka certificate, CertificateEditorMode mode)
        {
            // The editor chooses the log action through its out parameter; a null editor ends the
            // command without logging or refreshing.
            var editor = CreateCertificateEditor().GetEditor(certificate, mode, out var logAction);
            if (editor == null)
            {
                return;
            }

            _uiApplicationService.ShowDialog(editor, $"Справка о налёте {certificate}");
            // The certificate's aircraft is the log target and the certificate is the parameters.
            Log(logAction, ToirLogActionStage.Finish, certificate.VS, certificate);
            RefreshActiveControl();
        }

        private async Task DeliverAll(DateTime? startDate, bool consoleMode, string aircraftNameFilter)
        {
            // A given date is written in the current culture's short date pattern; a null date is
            // written as the all-dates text.
            var parameters = startDate?.ToString("d") ?? "все даты";
            Log(ToirLogAction.FullCertificatesDeliver, ToirLogActionStage.Start, parameters, parameters);
            // A null error list from the controller is treated as no errors. Each error is then
            // logged with the Error stage before Finish is logged.
            var errors = (await _certificateEditorController.DeliverAllCertificates(startDate, aircraftNameFilter))?.ToArray()
                         ?? new string[0];
            foreach (var error in errors)
            {
                Log(ToirLogAction.FullCertificatesDeliver, ToirLogActionStage.Error, parameters, error);
            }

            Log(ToirLogAction.FullCertificatesDeliver, ToirLogActionStage.Finish, parameters, parameters);
            // In console mode nothing is shown, so the errors reach only the log.
            if (!consoleMode)
            {
                _uiApplicationService.ShowMessage(errors.Any() ? string.Join(Environment.NewLine, errors) : "Разнесение справок выполнено.",
                    "Разнесение справок", ButtonsType.Ok, errors.Any() ? IconType.Warning : IconType.Information);
            }
        }

        /// <summary>
        /// The uninstall form does the removal itself when the user confirms it.
        /// </summary>
        private void RunUninstallForm(BaseElementOfRealToirObjectStructure[] aikiGroup, ToirLogAction logAction)
        {
            // Names are joined once and used as both target and parameters for every stage of the
            // given log action.
            var names = string.Join(", ", aikiGroup.Select(aiki => aiki.ToString()));
            Log(logAction, ToirLogActionStage.Start, names, names);
            var viewModel = new UninstallAikiViewModel(aikiGroup, _uiApplicationService, _dataStructService, _entityManager,
                _uninstallAikiController, _expressionParsing, _editorFormFactory, _entityRepositoryFactory, _entityCommandFactory);
            // The nullable dialog result is compared with true, so only a confirmed form counts as
            // done and leads to a refresh.
            var done = _uiApplicationService.ShowWpfDialog(new UninstallAikiForm { DataContext = viewModel }) == true;
            Log(logAction, done ? ToirLogActionStage.Finish : ToirLogActionStage.UserCancel, names, names);
            if (done)
            {
                RefreshActiveControl();
            }
        }

        /// <summary>
        /// The place and date the user picked, or null when the dialog was cancelled.
        /// </summary>
        private Tuple<PlaceForDetail, DateTime> SelectPlace(IEnumerable<PlaceForDetail> places, bool showOccupiedPlaces, string title, DateTime date)
        {
            var viewModel = new SelectDetailPlacementViewModel(places, showOccupiedPlaces)
            {
                Title = title,
                InstallationDateTime = date > DateTime.Now ? date : DateTime.Now
            };
            // Both the dialog result and HasResult must hold; otherwise null tells the caller the
            // user cancelled.
            if (_uiApplicationService.ShowWpfDialog(new SelectDetailPlacementForm { DataContext = viewModel }) != true || !viewModel.HasResult)
            {
                return null;
            }

            return Tuple.Create(viewModel.SelectedDetailPlacement, viewModel.InstallationDateTime);
        }

        /// <summary>
        /// The item the user picked from the list, or null when the dialog was cancelled.
        /// </summary>
        private T Select<T>(IEnumerable<T> items, string title, T selected = null) where T : class
        {
            var viewModel = new GenericSelectorViewModel<T>(items) { Title = title };
            // The item equal to selected is preselected; when none matches, FirstOrDefault leaves
            // the selection null.
            viewModel.SelectedItemViewModel = viewModel.ItemViewModels.FirstOrDefault(item => Equals(item.Item, selected));
            if (_uiApplicationService.ShowWpfDialog(new GenericSelectorForm { DataContext = viewModel }) != true || !viewModel.HasResult)
            {
                return null;
            }

            return viewModel.Result;
        }

        /// <summary>
        /// Runs the operation in the background under the progress window.
        /// </summary>
        private Task RunLongOperation(string title, Action<ILongOperationStatusUpdate> operation)
        {
            // The title and the indeterminate progress bar are set before the operation runs. The
            // operation may change the title through the same status object, and the task result
            // is always true.
            return _longOperationExecutor.ExecuteTaskAsync(status =>
            {
                status.Title = title;
                status.Indeterminate = true;
                operation(status);
                return true;
            });
        }

        private void RefreshActiveControl()
        {
            (_uiApplicationService.GetCurrentActiveControl() as IRefreshableControl)?.Refresh(true, RefreshFormDb.Yes);
        }

        private void Log(ToirLogAction action, ToirLogActionStage stage, object target, object parameters)
        {
            // Every entry is written under LogAction.ToirCustomMethod, with the message built from
            // the action, stage, target and parameters.
            _modelLogService.AddLogAction(LogAction.ToirCustomMethod, ToirLogMessage.GetMessage(action, stage, target, parameters));
        }
    }
}
