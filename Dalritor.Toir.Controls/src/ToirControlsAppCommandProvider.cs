/*
 * Builds the application commands that the TOiR controls expose to the shell. The constructor
 * wraps injected services in command objects and pairs each with a RelayCommand. Each
 * RelayCommand's execute delegate reads the current data, either its single loaded entity or all
 * loaded entities, and passes the entity to the command object. Most execute delegates first go
 * through CheckBeforeSave, which offers to save pending edits and returns true when the command
 * must stop. The can-execute delegates test the entity's state, and some load missing properties
 * or run UID-filtered queries through the entity manager. GetCommands later publishes a
 * RelayCommand only when its configured description exists and the command object's parameterless
 * CanExecute agrees, so the constructor must have run first.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Security;
using Dalritor.Toir.Controls.InteractivePlans;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Financials;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Components;
using System.Windows.Forms;

namespace Dalritor.Toir.Controls
{
    /// <summary>
    /// Implements IAppCommandProvider. No RelayCommand here keeps the entity it acts on. Each
    /// delegate asks the current data service again when it runs, so a command always targets
    /// whatever is loaded at the moment it is executed or re-evaluated, not what was loaded when
    /// the provider was built.
    /// </summary>
    public class ToirControlsAppCommandProvider : IAppCommandProvider
    {
        // DataIntegration
        public RelayCommand DataIntegrationImportDataFromAlfaSalaryCommand;
        /// <summary>
        /// The public RelayCommand fields are the objects that GetCommands hands to the app-command
        /// factories. Each is assigned exactly once in the constructor, together with its execute
        /// and, where present, can-execute delegates.
        /// </summary>
        public RelayCommand FullCertificatesDeliverCommand;
        public RelayCommand GetStandardDetailDuplicatesCommand;
        // Interactive Plan
        public RelayCommand AutomaticPlanningCommand;
        public RelayCommand ShowInteractivePlanOfTechnicalInspectionsCommand;
        // GuiToir
        public RelayCommand SpecifyAircraftV2Command;
        /// <summary>
        /// Most fields from here down share their name with the command type they wrap, for example
        /// SpecifyAircraftV2Command. Inside this class C# resolves `new
        /// SpecifyAircraftV2Command(...)` to the type and an assignment target to the field.
        /// OpenAccountingCommand, CloseAccountingCommand, AutomaticPlanningCommand and
        /// AddAiKiCommand are the exceptions: they wrap OpenAccountingPeriodCommand2,
        /// CloseAccountingPeriodCommand2, AutomaticNewPlanningCommand and CreateAikiCommand.
        /// </summary>
        public RelayCommand EditDetailStructureCommand;
        public RelayCommand ProlongResoucesCommand;
        public RelayCommand SpecifyAircraftGsmCommand;
        public RelayCommand OpenAccountingCommand;
        public RelayCommand CloseAccountingCommand;
        /// <summary>
        /// The two uninstall commands and the move-to-warehouse command act on every loaded
        /// structure element at once. All other entity commands in this group act on a single
        /// loaded entity.
        /// </summary>
        public RelayCommand UninstallAikiGroupFromAircraftCommand;
        public RelayCommand UninstallAikiGroupFromAikiCommand;
        public RelayCommand MoveAikiGroupToWarehouseCommand;
        public RelayCommand ExchangeAikiBetweenAircraftsCommand;
        public RelayCommand SpecifyAikiV2Command;
        public RelayCommand InstallAikiOnAircraftCommand;
        public RelayCommand InstallAikiOnAikitCommand;
        public RelayCommand RevertAikiMovementHistoryCommand;
        public RelayCommand RecalculateStandardToirStructureCommand;
        public RelayCommand CheckCompletnessCommand;
        public RelayCommand FinalizeSpecificationCommand;
        public RelayCommand EditRecordingStartDateCommand;
        public RelayCommand CheckStandardCompletnessCommand;
        public RelayCommand EditStandardDetailStructureCommand;
        public RelayCommand RevertCertificateCommand;
        public RelayCommand DeliverCertificateCommand;
        public RelayCommand SendCertificateToReworkCommand;
        /// <summary>
        /// Backed by _createAikiCommand and published under the aiki_create description. It is
        /// enabled only while the single loaded entity is a Warehouse.
        /// </summary>
        public RelayCommand AddAiKiCommand;

        /// <summary>
        /// Saves a whole group of entities in the enumerable CheckBeforeSave overload. It also
        /// serves the property loads and the UID-filtered existence queries that several
        /// can-execute delegates issue each time they are evaluated.
        /// </summary>
        private readonly IEntityManager _entityManager;
        /// <summary>
        /// GetCommands looks up CommandDescription records here by string key. A null result keeps
        /// the matching command out of the published list entirely.
        /// </summary>
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        /// <summary>
        /// Every delegate reads GetCurrentData through `?.`. When no current data exists, the
        /// selected entity or list becomes null instead of throwing. Can-execute delegates then
        /// return false, because of their null checks or the `?.Count &gt; 0` test.
        /// </summary>
        private readonly ICurrentDataService _currentDataService;
        /// <summary>
        /// Shows the save-confirmation and error dialogs in CheckBeforeSave and supplies the active
        /// layout panel for automatic planning. It is also passed into each
        /// ControlAndEntityContextAppCommand.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        /// <summary>
        /// The command objects do the actual work. Their Execute receives the entity chosen by the
        /// relay delegate. Their parameterless CanExecute is called once per GetCommands call,
        /// independent of the current entity.
        /// </summary>
        private readonly SpecifyAircraftV2Command _specifyAircraftV2Command;
        private readonly EditDetailStructureCommand _editDetailStructureCommand;
        private readonly ProlongResoucesCommand _prolongResoucesCommand;
        private readonly SpecifyAircraftGsmCommand _specifyAircraftGsmCommand;
        private readonly UninstallAikiGroupFromAircraftCommand _uninstallAikiGroupFromAircraftCommand;
        private readonly UninstallAikiGroupFromAikiCommand _uninstallAikiGroupFromAikiCommand;
        private readonly MoveAikiGroupToWarehouseCommand _moveAikiGroupToWarehouseCommand;
        private readonly ExchangeAikiBetweenAircraftsCommand _exchangeAikiBetweenAircraftsCommand;
        private readonly SpecifyAikiV2Command _specifyAikiV2Command;
        private readonly InstallAikiOnAircraftCommand _installAikiOnAircraftCommand;
        private readonly InstallAikiOnAikitCommand _installAikiOnAikitCommand;
        private readonly RevertAikiMovementHistoryCommand _revertAikiMovementHistoryCommand;
        private readonly CheckCompletnessCommand _checkCompletnessCommand;
        private readonly FinalizeSpecificationCommand _finalizeSpecificationCommand;
        private readonly EditRecordingStartDateCommand _editRecordingStartDateCommand;
        private readonly CheckStandardCompletnessCommand _checkStandardCompletnessCommand;
        private readonly EditStandardDetailStructureCommand _editStandardDetailStructureCommand;
        private readonly RevertCertificateCommand _revertCertificateCommand;
        private readonly DeliverCertificateCommand _deliverCertificateCommand;
        private readonly SendCertificateToReworkCommand _sendCertificateToReworkCommand;

        // InteractivePlan
        private readonly AutomaticNewPlanningCommand _automaticNewPlanningCommand;

        // Financials
        private readonly CloseAccountingPeriodCommand2 _closeAccountingPeriodCommand2;
        /// <summary>
        /// Both accounting-period commands receive either an OtchetnijPeriod in the matching open
        /// state or null. The relay delegates pass null whenever the current entity does not
        /// qualify.
        /// </summary>
        private readonly OpenAccountingPeriodCommand2 _openAccountingPeriodCommand2;

        /// <summary>
        /// Recalculation is the only entity-free GuiToir command. Its Execute takes no argument and
        /// it has no save step.
        /// </summary>
        private readonly RecalculateStandardToirStructureCommand _recalculateStandardToirStructureCommand;

        // DataIntegration
        private readonly DataIntegrationImportDataFromAlfaSalaryCommand _dataIntegrationImportDataFromAlfaSalaryCommand;
        /// <summary>
        /// Built with guiAircraftCommands. Its relay always passes a context that requests the
        /// date-choosing dialog.
        /// </summary>
        private readonly FullCertificatesDeliverCommand _fullCertificatesDeliverCommand;
        private readonly GetStandardDetailDuplicatesCommand _getStandardDetailDuplicatesCommand;
        /// <summary>
        /// The only command built from interactivePlanCommands. It is run without arguments or
        /// can-execute logic.
        /// </summary>
        private readonly ShowInteractivePlanOfTechnicalInspectionsCommand _showInteractivePlanOfTechnicalInspectionsCommand;
        /// <summary>
        /// Executed with the current Warehouse and published through the AddAiKiCommand field.
        /// </summary>
        private readonly CreateAikiCommand _createAikiCommand;

        /// <summary>
        /// Stores the four services needed later, then builds every command object and its
        /// RelayCommand. Each command object receives securityService and one command-group
        /// service. Accounting uses financialsCommands, the salary import uses
        /// dataIntegrationCommands, the interactive plan viewer uses interactivePlanCommands, and
        /// all others use guiAircraftCommands. AutomaticNewPlanningCommand takes these two
        /// arguments in the reverse order.
        /// </summary>
        public ToirControlsAppCommandProvider(
            ISecurityService securityService,
            IDataIntegrationCommands dataIntegrationCommands,
            IGuiAircraftCommands guiAircraftCommands,
            IFinancialsCommands financialsCommands,
            IInteractivePlanCommands interactivePlanCommands,
            IEntityManager entityManager,
            ICommandsConfigurationService commandsConfigurationService,
            ICurrentDataService currentDataService,
            IUIApplicationService uiApplicationService)
        {
            _entityManager = entityManager;
            _commandsConfigurationService = commandsConfigurationService;
            _currentDataService = currentDataService;
            _uiApplicationService = uiApplicationService;

            // These command objects are created up front. The rest are created just before their
            // RelayCommand further down. Both kinds must stay inside the constructor because the
            // fields are readonly.
            _specifyAircraftV2Command = new SpecifyAircraftV2Command(securityService, guiAircraftCommands);
            _editDetailStructureCommand = new EditDetailStructureCommand(securityService, guiAircraftCommands);
            _prolongResoucesCommand = new ProlongResoucesCommand(securityService, guiAircraftCommands);
            _specifyAircraftGsmCommand = new SpecifyAircraftGsmCommand(securityService, guiAircraftCommands);
            _automaticNewPlanningCommand = new AutomaticNewPlanningCommand(guiAircraftCommands, securityService);
            _closeAccountingPeriodCommand2 = new CloseAccountingPeriodCommand2(securityService, financialsCommands);
            _openAccountingPeriodCommand2 = new OpenAccountingPeriodCommand2(securityService, financialsCommands);
            _dataIntegrationImportDataFromAlfaSalaryCommand = new DataIntegrationImportDataFromAlfaSalaryCommand(securityService, dataIntegrationCommands);
            _fullCertificatesDeliverCommand = new FullCertificatesDeliverCommand(securityService, guiAircraftCommands);
            _getStandardDetailDuplicatesCommand = new GetStandardDetailDuplicatesCommand(securityService, guiAircraftCommands);
            _showInteractivePlanOfTechnicalInspectionsCommand = new ShowInteractivePlanOfTechnicalInspectionsCommand(securityService, interactivePlanCommands);

            // The global commands get a null can-execute delegate. GetCommands decides whether
            // they appear, using the description lookup and the command object's CanExecute.
            DataIntegrationImportDataFromAlfaSalaryCommand = new RelayCommand(
                () => _dataIntegrationImportDataFromAlfaSalaryCommand.Execute(), null);
            FullCertificatesDeliverCommand = new RelayCommand(
                () => _fullCertificatesDeliverCommand.Execute(new FullCertificatesDeliverCommandContext() { ShowDateChoosingDialog = true }), null);
            GetStandardDetailDuplicatesCommand = new RelayCommand(
                () => _getStandardDetailDuplicatesCommand.Execute(), null);

            ShowInteractivePlanOfTechnicalInspectionsCommand = new RelayCommand(
                () => _showInteractivePlanOfTechnicalInspectionsCommand.Execute(), null);

            // Gathers the objects to plan. If the active layout panel is an
            // InteractivePlan2Control, it takes all IncludedToirObjects from the panel's
            // parameters model. Otherwise it takes the single loaded entity when that entity is an
            // AnyToirObject. When neither source yields anything, an empty list is passed on. This
            // RelayCommand is built with the execute delegate alone; GetCommands adds an
            // isContextable check instead.
            AutomaticPlanningCommand = new RelayCommand(
                () =>
                {
                    var anyToirObjects = new List<AnyToirObject>();
                    var interactivePlanControl = _uiApplicationService.GetActiveLayoutPanel() as InteractivePlan2Control;
                    if (interactivePlanControl != null)
                    {
                        // The panel wins over the current data. Even when a single AnyToirObject
                        // is also loaded, only the panel's included objects are planned.
                        anyToirObjects.AddRange(interactivePlanControl.ViewModel.ParametersModel.IncludedToirObjects);
                    }
                    else
                    {
                        // With no panel and a loaded entity that is not an AnyToirObject, the cast
                        // gives null and nothing is added.
                        var anyToirObject = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as AnyToirObject;
                        if (anyToirObject != null)
                        {
                            anyToirObjects.Add(anyToirObject);
                        }
                    }

                    _automaticNewPlanningCommand.Execute(anyToirObjects);
                });

            // Example: the loaded OtchetnijPeriod has IsOpened false, so it is passed to the open
            // command. If the period is already open, or the loaded entity is of another type,
            // Execute receives null instead.
            OpenAccountingCommand = new RelayCommand(() =>
            {
                var accountingPeriod = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as OtchetnijPeriod;
                if (accountingPeriod != null && !accountingPeriod.IsOpened)
                {
                    _openAccountingPeriodCommand2.Execute(accountingPeriod);
                    // The early return keeps the fallback Execute(null) below from also running.
                    return;
                }

                _openAccountingPeriodCommand2.Execute(null);
            });

            // Mirror of the open command. Only a period with IsOpened true is handed on, and every
            // other case sends null to the close command.
            CloseAccountingCommand = new RelayCommand(() =>
            {
                var accountingPeriod = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as OtchetnijPeriod;
                if (accountingPeriod != null && accountingPeriod.IsOpened)
                {
                    _closeAccountingPeriodCommand2.Execute(accountingPeriod);
                    return;
                }

                _closeAccountingPeriodCommand2.Execute(null);
            });

            // Acts on the single loaded Aircraft. CheckBeforeSave reads IsChanged on whatever it
            // is given, so this delegate relies on the can-execute delegate having confirmed a
            // non-null, saved Aircraft.
            SpecifyAircraftV2Command = new RelayCommand(() =>
            {
                var aircraft = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Aircraft;
                // A true result means the user declined saving or the save threw, so the
                // specification is not started on unsaved data.
                if (CheckBeforeSave(aircraft))
                {
                    return;
                }

                _specifyAircraftV2Command.Execute(aircraft);
            }, () =>
            {
                var aircraft = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Aircraft;
                return aircraft != null && !aircraft.IsNew;
            });

            // Tries the single loaded entity first as an Aircraft, then as a
            // BazovoeOsnovnoeIzdelieVS. Whichever cast succeeds first is saved if needed and
            // passed on. If neither cast matches, the command does nothing.
            EditDetailStructureCommand = new RelayCommand(() =>
            {
                var aircraft = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Aircraft;
                if (aircraft != null)
                {
                    if (CheckBeforeSave(aircraft))
                    {
                        return;
                    }

                    _editDetailStructureCommand.Execute(aircraft);
                    // Returning here stops an Aircraft from also being tested against the second
                    // entity type.
                    return;
                }

                var baseStandardObject = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BazovoeOsnovnoeIzdelieVS;
                if (baseStandardObject != null)
                {
                    if (CheckBeforeSave(baseStandardObject))
                    {
                        return;
                    }

                    _editDetailStructureCommand.Execute(baseStandardObject);
                }
            }, () =>
            {
                // A saved Aircraft is decided solely by AircraftHasStandardObject. Any other
                // entity, including an unsaved Aircraft, drops through to the
                // BazovoeOsnovnoeIzdelieVS test.
                var aircraft = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Aircraft;
                if (aircraft != null && !aircraft.IsNew)
                {
                    return AircraftHasStandardObject(aircraft);
                }

                var baseStandardObject = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BazovoeOsnovnoeIzdelieVS;
                // Requires a saved BazovoeOsnovnoeIzdelieVS with a standard object. The helper may
                // query the entity manager when Tipovoj_objekt_remonta is not loaded, so this
                // delegate can cost a database round trip on each evaluation.
                return baseStandardObject != null && !baseStandardObject.IsNew && BaseStandardToirObjectHasStandardObject(baseStandardObject);
            });
            
            // Uses the same entity selection, save step and enabling rules as
            // EditDetailStructureCommand, with _prolongResoucesCommand as the target.
            ProlongResoucesCommand = new RelayCommand(() =>
            {
                var aircraft = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Aircraft;
                if (aircraft != null)
                {
                    if (CheckBeforeSave(aircraft))
                    {
                        return;
                    }

                    _prolongResoucesCommand.Execute(aircraft);
                    return;
                }

                var baseStandardObject = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BazovoeOsnovnoeIzdelieVS;
                if (baseStandardObject != null)
                {
                    if (CheckBeforeSave(baseStandardObject))
                    {
                        return;
                    }

                    _prolongResoucesCommand.Execute(baseStandardObject);
                }
            }, () =>
            {
                var aircraft = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Aircraft;
                if (aircraft != null && !aircraft.IsNew)
                {
                    return AircraftHasStandardObject(aircraft);
                }

                var baseStandardObject = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BazovoeOsnovnoeIzdelieVS;
                return baseStandardObject != null && !baseStandardObject.IsNew && BaseStandardToirObjectHasStandardObject(baseStandardObject);
            });

            // Enabled only for a saved Aircraft with a standard object. Execute still saves
            // pending changes first when the user agrees.
            SpecifyAircraftGsmCommand = new RelayCommand(
                () =>
                {
                    var aircraft = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Aircraft;
                    if (CheckBeforeSave(aircraft))
                    {
                        return;
                    }

                    _specifyAircraftGsmCommand.Execute(aircraft);
                },
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Aircraft;
                    // A null or new entity returns false before AircraftHasStandardObject can read
                    // its entity type.
                    if (entity == null || entity.IsNew)
                    {
                        return false;
                    }

                    return AircraftHasStandardObject(entity);
                });

            // The group commands collect every loaded entity of type
            // BaseElementOfRealToirObjectStructure. Other loaded entities are dropped by the Where
            // filter rather than blocking the command.
            _uninstallAikiGroupFromAircraftCommand = new UninstallAikiGroupFromAircraftCommand(securityService, guiAircraftCommands);
            UninstallAikiGroupFromAircraftCommand = new RelayCommand(
                () =>
                {
                    // The list may be empty when nothing of that type is loaded. CheckBeforeSave
                    // then returns false without a dialog and the empty list reaches the command
                    // object, though the can-execute delegate requires at least one element.
                    var entities = _currentDataService.GetCurrentData()?.GetLoadedEntities()
                        .Where(e => e is BaseElementOfRealToirObjectStructure)
                        .Cast<BaseElementOfRealToirObjectStructure>()
                        .ToList();

                    // One dialog covers the whole group. If any element is changed, all of them
                    // are saved together.
                    if (CheckBeforeSave(entities))
                    {
                        return;
                    }

                    _uninstallAikiGroupFromAircraftCommand.Execute(entities);
                }, () =>
                {
                    // Requires at least one element. It first collects saved elements whose
                    // Vhodit_v_sostav or Ustanovlen_na_VS property is not yet loaded, and requests
                    // those two properties for all of their UIDs before the final test runs.
                    var allEntities = _currentDataService.GetCurrentData()?.GetLoadedEntities()
                        .Where(e => e is BaseElementOfRealToirObjectStructure)
                        .Cast<BaseElementOfRealToirObjectStructure>()
                        .ToList();

                    if (allEntities?.Count > 0)
                    {
                        // The entity type Bazovij_element_sostava_objekta_TOiR is fetched from the
                        // model of the first element's type. Its property handles are used to
                        // check the loaded state of every element in the list.
                        var etAikiV2 = allEntities[0].EntityType.GetModel().GetEntityType("Bazovij_element_sostava_objekta_TOiR");
                        var entitiesToLoad = allEntities.Where(a => !a.IsNew
                            && (!a.IsPropertyLoaded(etAikiV2.GetProperty("Vhodit_v_sostav"))
                                || !a.IsPropertyLoaded(etAikiV2.GetProperty("Ustanovlen_na_VS"))))
                            .ToList();
                        if (entitiesToLoad.Count > 0)
                        {
                            // A single RetrieveOptions carries all the collected UIDs, so the
                            // properties are requested in one GetEntities call rather than one
                            // call per element.
                            var options = new RetrieveOptions(etAikiV2)
                            {
                                LoadAllChildTypes = true,
                                UidList = entitiesToLoad.Select(e => e.UID),
                                LoadReferencePropertyEntityTypes = true
                            };
                            options.AddPropertyToLoad("Vhodit_v_sostav", null, true);
                            options.AddPropertyToLoad("Ustanovlen_na_VS", null, true);
                            _entityManager.GetEntities(options);
                        }

                        // Every element must have a ParentObject and a non-null Ustanovlen_na_VS,
                        // and must be saved. Example: with three selected elements where one has
                        // Ustanovlen_na_VS null, All returns false and the command stays disabled.
                        if (allEntities.All(o => o?.ParentObject != null
                            && o.Ustanovlen_na_VS != null
                            && !o.IsNew))
                        {
                            return true;
                        }
                    }

                    return false;
                });

            // UninstallAikiGroupFromAikiCommand
            _uninstallAikiGroupFromAikiCommand = new UninstallAikiGroupFromAikiCommand(securityService, guiAircraftCommands);
            // Same loading steps as the aircraft variant. The final test differs only in requiring
            // Ustanovlen_na_VS to be null. Since both variants require a ParentObject, a non-empty
            // selection can enable at most one of the two uninstall commands.
            UninstallAikiGroupFromAikiCommand = new RelayCommand(
                () =>
                {
                    var entities = _currentDataService.GetCurrentData()?.GetLoadedEntities()
                        .Where(e => e is BaseElementOfRealToirObjectStructure)
                        .Cast<BaseElementOfRealToirObjectStructure>()
                        .ToList();

                    if (CheckBeforeSave(entities))
                    {
                        return;
                    }

                    _uninstallAikiGroupFromAikiCommand.Execute(entities);
                }, () =>
                {
                    var allEntities = _currentDataService.GetCurrentData()?.GetLoadedEntities()
                        .Where(e => e is BaseElementOfRealToirObjectStructure)
                        .Cast<BaseElementOfRealToirObjectStructure>()
                        .ToList();

                    if (allEntities?.Count > 0)
                    {
                        var etAikiV2 = allEntities[0].EntityType.GetModel().GetEntityType("Bazovij_element_sostava_objekta_TOiR");
                        var entitiesToLoad = allEntities.Where(a => !a.IsNew
                            && (!a.IsPropertyLoaded(etAikiV2.GetProperty("Vhodit_v_sostav"))
                                || !a.IsPropertyLoaded(etAikiV2.GetProperty("Ustanovlen_na_VS"))))
                            .ToList();
                        if (entitiesToLoad.Count > 0)
                        {
                            var options = new RetrieveOptions(etAikiV2)
                            {
                                LoadAllChildTypes = true,
                                UidList = entitiesToLoad.Select(e => e.UID),
                                LoadReferencePropertyEntityTypes = true
                            };
                            options.AddPropertyToLoad("Vhodit_v_sostav", null, true);
                            options.AddPropertyToLoad("Ustanovlen_na_VS", null, true);
                            _entityManager.GetEntities(options);
                        }

                        if (allEntities.All(o => o?.ParentObject != null
                            && o.Ustanovlen_na_VS == null
                            && !o.IsNew))
                        {
                            return true;
                        }
                    }

                    return false;
                });

            // MoveAikiGroupToWarehouseCommand
            _moveAikiGroupToWarehouseCommand = new MoveAikiGroupToWarehouseCommand(securityService, guiAircraftCommands);
            // Additionally loads Mesto_hraneniya. It requires each element to be saved, to have no
            // ParentObject and no Ustanovlen_na_VS, and to have a StorageSite.
            MoveAikiGroupToWarehouseCommand = new RelayCommand(
                () =>
                {
                    var entities = _currentDataService.GetCurrentData()?.GetLoadedEntities()
                        .Where(e => e is BaseElementOfRealToirObjectStructure)
                        .Cast<BaseElementOfRealToirObjectStructure>()
                        .ToList();

                    if (CheckBeforeSave(entities))
                    {
                        return;
                    }

                    _moveAikiGroupToWarehouseCommand.Execute(entities);
                }, () =>
                {
                    var allEntities = _currentDataService.GetCurrentData()?.GetLoadedEntities()
                        .Where(e => e is BaseElementOfRealToirObjectStructure)
                        .Cast<BaseElementOfRealToirObjectStructure>()
                        .ToList();

                    if (allEntities?.Count > 0)
                    {
                        var etAikiV2 = allEntities[0].EntityType.GetModel().GetEntityType("Bazovij_element_sostava_objekta_TOiR");
                        var entitiesToLoad = allEntities.Where(a => !a.IsNew
                            && (!a.IsPropertyLoaded(etAikiV2.GetProperty("Mesto_hraneniya"))
                                || !a.IsPropertyLoaded(etAikiV2.GetProperty("Vhodit_v_sostav"))
                                || !a.IsPropertyLoaded(etAikiV2.GetProperty("Ustanovlen_na_VS"))))
                            .ToList();
                        if (entitiesToLoad.Count > 0)
                        {
                            var options = new RetrieveOptions(etAikiV2)
                            {
                                LoadAllChildTypes = true,
                                UidList = entitiesToLoad.Select(e => e.UID),
                                LoadReferencePropertyEntityTypes = true
                            };
                            options.AddPropertyToLoad("Mesto_hraneniya", null, true);
                            options.AddPropertyToLoad("Vhodit_v_sostav", null, true);
                            options.AddPropertyToLoad("Ustanovlen_na_VS", null, true);
                            _entityManager.GetEntities(options);
                        }

                        // Example: a selection in which one element still has a ParentObject fails
                        // this test, so a mixed selection disables the whole command.
                        if (allEntities.All(o => o != null
                            && !o.IsNew
                            && o.ParentObject == null
                            && o.Ustanovlen_na_VS == null
                            && o.StorageSite != null))
                        {
                            return true;
                        }
                    }

                    return false;
                });

            // ExchangeAikiBetweenAircraftsCommand
            _exchangeAikiBetweenAircraftsCommand = new ExchangeAikiBetweenAircraftsCommand(securityService, guiAircraftCommands);
            // Single-element command. It is enabled when the element is saved and has a
            // ParentObject, a non-null Ustanovlen_na_VS and a StandardToirObject. Unlike the group
            // commands, it loads no missing properties first.
            ExchangeAikiBetweenAircraftsCommand = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _exchangeAikiBetweenAircraftsCommand.Execute(entity);
                }, () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (entity?.ParentObject != null
                            && entity.Ustanovlen_na_VS != null
                            && !entity.IsNew
                            && entity.StandardToirObject != null)
                    {
                        return true;
                    }

                    return false;
                });

            // SpecifyAikiV2Command
            _specifyAikiV2Command = new SpecifyAikiV2Command(securityService, guiAircraftCommands);
            // Enabled for a saved element with no ParentObject. Ustanovlen_na_VS,
            // StandardToirObject and StorageSite are not consulted.
            SpecifyAikiV2Command = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _specifyAikiV2Command.Execute(entity);
                }, () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (entity != null
                            && (!entity.IsNew && entity.ParentObject == null))
                    {
                        return true;
                    }

                    return false;
                });

            // InstallAikiOnAircraftCommand
            _installAikiOnAircraftCommand = new InstallAikiOnAircraftCommand(securityService, guiAircraftCommands);
            // Enabled for a saved element that has no ParentObject but does have a
            // StandardToirObject. The properties are read as they are, with no loading or query
            // step.
            InstallAikiOnAircraftCommand = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _installAikiOnAircraftCommand.Execute(entity);
                }, () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (entity != null
                        && !entity.IsNew
                        && entity.ParentObject == null
                        && entity.StandardToirObject != null)
                    {
                        return true;
                    }

                    return false;
                });

            // InstallAikiOnAikitCommand
            _installAikiOnAikitCommand = new InstallAikiOnAikitCommand(securityService, guiAircraftCommands);
            // Has two ways to decide. When the element's entity type reports Vhodit_v_sostav,
            // Ustanovlen_na_VS, Tipovoj_objekt_remonta and Mesto_hraneniya all loaded, it tests
            // the in-memory properties. Otherwise it asks the entity manager.
            InstallAikiOnAikitCommand = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _installAikiOnAikitCommand.Execute(entity);
                }, () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (entity == null || entity.IsNew)
                    {
                        return false;
                    }

                    var entityType = entity.EntityType;
                    // Only when all four properties are loaded is the decision made in memory,
                    // with no query.
                    if (entity.IsPropertyLoaded(entityType.GetProperty("Vhodit_v_sostav"))
                        && entity.IsPropertyLoaded(entityType.GetProperty("Ustanovlen_na_VS"))
                        && entity.IsPropertyLoaded(entityType.GetProperty("Tipovoj_objekt_remonta"))
                        && entity.IsPropertyLoaded(entityType.GetProperty("Mesto_hraneniya")))
                    {
                        if (entity.ParentObject == null
                            && entity.Ustanovlen_na_VS == null
                            && entity.StandardToirObject != null
                            && entity.StorageSite != null)
                        {
                            return true;
                        }

                        return false;
                    }

                    // Otherwise a query filtered by this UID plus the four null and not-null
                    // conditions decides, and any match enables the command. Example:
                    // Mesto_hraneniya is not loaded locally, and the stored record has
                    // Vhodit_v_sostav and Ustanovlen_na_VS null with both other properties set.
                    // The query then returns one record and the delegate returns true.
                    var storageSiteAikiInWarehouse = _entityManager.GetEntities(
                        new RetrieveOptions(entity.EntityType)
                        {
                            Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("UID"), entity.UID)
                            & EntityFilter.Expression.IsNull(EntityFilter.Expression.EntityProperty("Vhodit_v_sostav"))
                            & EntityFilter.Expression.IsNull(EntityFilter.Expression.EntityProperty("Ustanovlen_na_VS"))
                            & EntityFilter.Expression.IsNotNull(EntityFilter.Expression.EntityProperty("Tipovoj_objekt_remonta"))
                            & EntityFilter.Expression.IsNotNull(EntityFilter.Expression.EntityProperty("Mesto_hraneniya"))
                        });

                    if (storageSiteAikiInWarehouse.Any())
                    {
                        return true;
                    }

                    return false;
                });

            // RevertAikiMovementHistoryCommand
            _revertAikiMovementHistoryCommand = new RevertAikiMovementHistoryCommand(securityService, guiAircraftCommands);
            // Enabled for any saved structure element, whatever its parent, installation or
            // storage state.
            RevertAikiMovementHistoryCommand = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _revertAikiMovementHistoryCommand.Execute(entity);
                }, () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseElementOfRealToirObjectStructure;

                    if (entity == null || entity.IsNew)
                    {
                        return false;
                    }

                    return true;
                });

            _recalculateStandardToirStructureCommand = new RecalculateStandardToirStructureCommand(securityService, guiAircraftCommands);
            // Runs with no entity, no save step and no can-execute delegate.
            RecalculateStandardToirStructureCommand = new RelayCommand(
                () =>
                {
                    _recalculateStandardToirStructureCommand.Execute();
                }, null);

            _checkCompletnessCommand = new CheckCompletnessCommand(securityService, guiAircraftCommands);
            // Works on the single loaded BaseRealToirObject. CheckBeforeSave runs before the
            // completeness check is executed.
            CheckCompletnessCommand = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseRealToirObject;
                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _checkCompletnessCommand.Execute(entity);
                },
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseRealToirObject;
                    if (entity == null || entity.IsNew)
                    {
                        return false;
                    }

                    // Follows the same pattern as AircraftHasStandardObject. If
                    // Tipovoj_objekt_remonta is not loaded, a UID query for a non-null value
                    // decides; otherwise the loaded StandardToirObject is tested.
                    if (!entity.IsPropertyLoaded(
                        entity.EntityType.GetProperty("Tipovoj_objekt_remonta")))
                    {
                        var storageSiteFullAikiInWarehouse = _entityManager.GetEntities(
                            new RetrieveOptions(entity.EntityType)
                            {
                                Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("UID"), entity.UID)
                                & EntityFilter.Expression.IsNotNull(EntityFilter.Expression.EntityProperty("Tipovoj_objekt_remonta"))
                            });
                        return storageSiteFullAikiInWarehouse.Any();
                    }

                    return entity.StandardToirObject != null;
                });

            _finalizeSpecificationCommand = new FinalizeSpecificationCommand(securityService, guiAircraftCommands);
            // Enabled for any saved BaseRealToirObject except a Gsm. Because the check uses `is`,
            // types derived from Gsm are excluded as well.
            FinalizeSpecificationCommand = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseRealToirObject;
                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _finalizeSpecificationCommand.Execute(entity);
                },
                () =>
                {
                    var baseRealToirObject = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseRealToirObject;
                    if (baseRealToirObject == null || baseRealToirObject.IsNew)
                    {
                        return false;
                    }

                    return !(baseRealToirObject is Gsm);
                });

            _editRecordingStartDateCommand = new EditRecordingStartDateCommand(securityService, guiAircraftCommands);
            // Uses the same enabling rule as the finalize command: saved, and not a Gsm or a type
            // derived from it.
            EditRecordingStartDateCommand = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseRealToirObject;
                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _editRecordingStartDateCommand.Execute(entity);
                },
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseRealToirObject;
                    if (entity == null || entity.IsNew)
                    {
                        return false;
                    }

                    return !(entity is Gsm);
                });

            _checkStandardCompletnessCommand = new CheckStandardCompletnessCommand(securityService, guiAircraftCommands);
            // Enabled for any saved BaseStandardToirObject, with no further condition.
            CheckStandardCompletnessCommand = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseStandardToirObject;
                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _checkStandardCompletnessCommand.Execute(entity);
                },
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseStandardToirObject;
                    if (entity == null || entity.IsNew)
                    {
                        return false;
                    }

                    return true;
                });

            _editStandardDetailStructureCommand = new EditStandardDetailStructureCommand(securityService, guiAircraftCommands);
            // Enabled for any saved BaseStandardToirObject except a StandardAircraft or a type
            // derived from it.
            EditStandardDetailStructureCommand = new RelayCommand(
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseStandardToirObject;
                    if (CheckBeforeSave(entity))
                    {
                        return;
                    }

                    _editStandardDetailStructureCommand.Execute(entity);
                },
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as BaseStandardToirObject;
                    if (entity == null || entity.IsNew)
                    {
                        return false;
                    }

                    return !(entity is StandardAircraft);
                });

            _revertCertificateCommand = new RevertCertificateCommand(securityService, guiAircraftCommands);
            // Execute passes the Spravka on without a CheckBeforeSave step, unlike the deliver and
            // rework commands.
            RevertCertificateCommand = new RelayCommand(
                () =>
                {
                    var certificate = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Spravka;
                    _revertCertificateCommand.Execute(certificate);
                },
                () =>
                {
                    // Enabled only when the stored Spravka with this UID has Spravka_raznesena
                    // true. It queries the entity manager on every evaluation.
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Spravka;
                    if (entity == null || entity.IsNew)
                    {
                        return false;
                    }

                    var hasAlreadyDeliveredCertificates = _entityManager.GetEntities(
                            new RetrieveOptions(entity.EntityType)
                            {
                                Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("UID"), entity.UID)
                                & EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Spravka_raznesena"), true)
                            });

                    return hasAlreadyDeliveredCertificates.Any();
                });

            _deliverCertificateCommand = new DeliverCertificateCommand(securityService, guiAircraftCommands);
            // Saves pending changes, then delivers the current Spravka.
            DeliverCertificateCommand = new RelayCommand(
                () =>
                {
                    var certificate = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Spravka;
                    if (CheckBeforeSave(certificate))
                    {
                        return;
                    }

                    _deliverCertificateCommand.Execute(certificate);
                },
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Spravka;
                    // The short-circuit order matters. HasSavedFlights is called only on a
                    // non-null, saved Spravka, and the query runs only after it returns true.
                    if (entity == null || entity.IsNew || !entity.HasSavedFlights())
                    {
                        return false;
                    }

                    // Enabled only when no stored record with this UID has Spravka_raznesena true.
                    // So for a saved Spravka that has saved flights, exactly one of the deliver
                    // and revert commands is enabled.
                    var hasAlreadyDeliveredCertificates = _entityManager.GetEntities(
                            new RetrieveOptions(entity.EntityType)
                            {
                                Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("UID"), entity.UID)
                                & EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Spravka_raznesena"), true)
                            });

                    return !hasAlreadyDeliveredCertificates.Any();
                });

            _sendCertificateToReworkCommand = new SendCertificateToReworkCommand(securityService, guiAircraftCommands);
            // Saves pending changes, then sends the current Spravka to rework.
            SendCertificateToReworkCommand = new RelayCommand(
                () =>
                {
                    var certificate = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Spravka;
                    if (CheckBeforeSave(certificate))
                    {
                        return;
                    }

                    _sendCertificateToReworkCommand.Execute(certificate);
                },
                () =>
                {
                    var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Spravka;
                    if (entity == null || entity.IsNew)
                    {
                        return false;
                    }

                    // All three conditions must hold on the stored record: Spravka_raznesena
                    // false, Vvod_dannih_zakonchen true and IsMobile true. A Spravka with
                    // Spravka_raznesena true can therefore be reverted but not sent to rework.
                    var hasAlreadyDeliveredCertificates = _entityManager.GetEntities(
                            new RetrieveOptions(entity.EntityType)
                            {
                                Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("UID"), entity.UID)
                                & EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Spravka_raznesena"), false)
                                & EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Vvod_dannih_zakonchen"), true)
                                & EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("IsMobile"), true)
                            });

                    return hasAlreadyDeliveredCertificates.Any();
                });

            _createAikiCommand = new CreateAikiCommand(securityService, guiAircraftCommands);
            // Passes the current Warehouse on without a save step.
            AddAiKiCommand = new RelayCommand(() =>
            {
                var warehouse = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as Warehouse;
                _createAikiCommand.Execute(warehouse);
            },
                () =>
                {
                    // The `is` test is false both for a non-Warehouse entity and for null current
                    // data, so no separate null check is needed.
                    return _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() is Warehouse;
                });
        }

        /// <summary>
        /// Returns true when the caller must stop. An unchanged entity returns false. A changed
        /// entity shows an OK/Cancel warning, and any result other than Ok returns true. On Ok,
        /// EntityHelper.Save runs and false is returned if it succeeds. If it throws, the message
        /// is shown and true is returned. The entity is dereferenced directly, so it must not be
        /// null.
        /// </summary>
        private bool CheckBeforeSave(IEntity entity)
        {
            if (entity.IsChanged)
            {
                if (_uiApplicationService.ShowMessageDialog(
                    Resources.CommandNeedsSaveChangesWarning,
                    Resources.Warning,
                    ButtonsType.OkCancel,
                    IconType.Warning)
                    == DalritorDialogResult.Ok)
                {
                    try
                    {
                        EntityHelper.Save(entity, true);
                    }
                    catch (Exception ex)
                    {
                        // Any exception type is caught here. Its message is shown and the command
                        // is abandoned instead of the exception reaching the command binding.
                        _uiApplicationService.ShowMessageDialog(
                            ex.Message,
                            Resources.Common_Error,
                            ButtonsType.Ok,
                            IconType.Error);
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same contract for a group. One changed member triggers the dialog. On Ok, the whole set,
        /// changed or not, goes to _entityManager.SaveEntities in one call. An empty set returns
        /// false without a dialog. The set is enumerated more than once, and every caller passes a
        /// list built with ToList.
        /// </summary>
        private bool CheckBeforeSave(IEnumerable<IEntity> entities)
        {
            if (entities.Any(e => e.IsChanged))
            {
                if (_uiApplicationService.ShowMessageDialog(
                    Resources.CommandNeedsSaveChangesWarning,
                    Resources.Warning,
                    ButtonsType.OkCancel,
                    IconType.Warning)
                    == DalritorDialogResult.Ok)
                {
                    try
                    {
                        _entityManager.SaveEntities(entities, true);
                    }
                    catch (Exception ex)
                    {
                        _uiApplicationService.ShowMessageDialog(
                            ex.Message,
                            Resources.Common_Error,
                            ButtonsType.Ok,
                            IconType.Error);
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// If the aircraft's Tipovoj_objekt_remonta is not loaded, the helper asks the entity
        /// manager for records with this UID where that property is not null, and Any() on the
        /// result decides. If it is loaded, the aircraft's StandardToirObject is tested in memory
        /// with no query.
        /// </summary>
        private bool AircraftHasStandardObject(Aircraft aircraft)
        {
            if (!aircraft.IsPropertyLoaded(
                aircraft.EntityType.GetProperty("Tipovoj_objekt_remonta")))
            {
                var aircraftWithStandardObject = _entityManager.GetEntities(
                    new RetrieveOptions(aircraft.EntityType)
                    {
                        Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("UID"), aircraft.UID)
                        & EntityFilter.Expression.IsNotNull(EntityFilter.Expression.EntityProperty("Tipovoj_objekt_remonta"))
                    });
                return aircraftWithStandardObject.Any();
            }

            return aircraft.StandardToirObject != null;
        }

        /// <summary>
        /// Uses the same two-path check for a BazovoeOsnovnoeIzdelieVS. Only the structure-edit and
        /// prolong can-execute delegates call it.
        /// </summary>
        private bool BaseStandardToirObjectHasStandardObject(BazovoeOsnovnoeIzdelieVS baseStandardToirObject)
        {
            if (!baseStandardToirObject.IsPropertyLoaded(
                baseStandardToirObject.EntityType.GetProperty("Tipovoj_objekt_remonta")))
            {
                var baseStandardToirObjectWithStandardObject = _entityManager.GetEntities(
                    new RetrieveOptions(baseStandardToirObject.EntityType)
                    {
                        Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("UID"), baseStandardToirObject.UID)
                        & EntityFilter.Expression.IsNotNull(EntityFilter.Expression.EntityProperty("Tipovoj_objekt_remonta"))
                    });
                return baseStandardToirObjectWithStandardObject.Any();
            }

            return baseStandardToirObject.StandardToirObject != null;
        }

        /// <summary>
        /// Builds a new list on every call, and each entry follows one pattern. The description is
        /// looked up by key, and the app command is added only when the description is non-null and
        /// the command object's CanExecute returns true. Example: if aiki_exchange has no
        /// description, ExchangeAikiBetweenAircraftsCommand is left out even when its entity
        /// conditions hold. Entries are appended in source order.
        /// </summary>
        public IEnumerable<IAppCommand> GetCommands()
        {
            var commands = new List<IAppCommand>();

            // dataIntegration
            var dataIntegrationImportDataFromAlfaSalaryCd = _commandsConfigurationService.GetCommandDescription("import_data_from_alfa_salary");
            // CanExecute is called here without an entity. The entity-specific checks live in the
            // RelayCommand delegates, which the app command consults separately.
            if (dataIntegrationImportDataFromAlfaSalaryCd != null && _dataIntegrationImportDataFromAlfaSalaryCommand.CanExecute())
            {
                commands.Add(GetCommonAppCommand(dataIntegrationImportDataFromAlfaSalaryCd, DataIntegrationImportDataFromAlfaSalaryCommand));
            }

            var fullCertificatesDeliverCd = _commandsConfigurationService.GetCommandDescription("certificates_full_deliver");
            if (fullCertificatesDeliverCd != null && _fullCertificatesDeliverCommand.CanExecute())
            {
                commands.Add(GetCommonAppCommand(fullCertificatesDeliverCd, FullCertificatesDeliverCommand));
            }

            var getStandardDetailDuplicatesCd = _commandsConfigurationService.GetCommandDescription("get_standard_detail_duplicates");
            if (getStandardDetailDuplicatesCd != null && _getStandardDetailDuplicatesCommand.CanExecute())
            {
                commands.Add(GetCommonAppCommand(getStandardDetailDuplicatesCd, GetStandardDetailDuplicatesCommand));
            }

            var showInteractivePlanOfTechnicalInspectionsCd = _commandsConfigurationService.GetCommandDescription("show_interactive_plan_of_technical_inspections");
            if (showInteractivePlanOfTechnicalInspectionsCd != null && _showInteractivePlanOfTechnicalInspectionsCommand.CanExecute())
            {
                commands.Add(GetCommonAppCommand(showInteractivePlanOfTechnicalInspectionsCd, ShowInteractivePlanOfTechnicalInspectionsCommand));
            }

            // Financials

            var closeAccountingPeriodCommandDescription = _commandsConfigurationService.GetCommandDescription("close_accounting_period2");
            if (closeAccountingPeriodCommandDescription != null && _closeAccountingPeriodCommand2.CanExecute())
            {
                // The close and open entries pass an isContextable delegate to CommonAppCommand.
                // It repeats the open-state test that the relay uses to choose between the period
                // and null.
                commands.Add(GetCommonAppCommand(closeAccountingPeriodCommandDescription, CloseAccountingCommand,
                    () =>
                    {
                        var accountingPeriod = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as OtchetnijPeriod;
                        return accountingPeriod != null && accountingPeriod.IsOpened;
                    }));
            }

            var openAccountingPeriodCommandDescription = _commandsConfigurationService.GetCommandDescription("open_accounting_period2");
            if (openAccountingPeriodCommandDescription != null && _openAccountingPeriodCommand2.CanExecute())
            {
                commands.Add(GetCommonAppCommand(openAccountingPeriodCommandDescription, OpenAccountingCommand,
                    () =>
                    {
                        var accountingPeriod = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() as OtchetnijPeriod;
                        return accountingPeriod != null && !accountingPeriod.IsOpened;
                    }));
            }

            var automaticPlanningNewCommandDescription = _commandsConfigurationService.GetCommandDescription("automatic_planning_new2");
            if (automaticPlanningNewCommandDescription != null && _automaticNewPlanningCommand.CanExecute())
            {
                // The isContextable delegate requires a single loaded AnyToirObject, even though
                // the relay can also plan from an active InteractivePlan2Control.
                commands.Add(GetCommonAppCommand(automaticPlanningNewCommandDescription, AutomaticPlanningCommand,
                    () => { return _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity() is AnyToirObject; }));
            }

            // GuiToir

            var aircraftSpecificationV2CommandDescription = _commandsConfigurationService.GetCommandDescription("aircraft_specification_v2");
            if (aircraftSpecificationV2CommandDescription != null && _specifyAircraftV2Command.CanExecute())
            {
                // Entity-bound commands go through GetEntityContextAppCommand, which also gives
                // the app command the current data service.
                commands.Add(GetEntityContextAppCommand(aircraftSpecificationV2CommandDescription, SpecifyAircraftV2Command));
            }

            var aircraftDetailEditStructureCommandDescription = _commandsConfigurationService.GetCommandDescription("aircraft_detail_edit_structure");
            if (aircraftDetailEditStructureCommandDescription != null && _editDetailStructureCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aircraftDetailEditStructureCommandDescription, EditDetailStructureCommand));
            }

            var aircraftDetailProlongResourceCommandDescription = _commandsConfigurationService.GetCommandDescription("prolong_resources");
            if (aircraftDetailProlongResourceCommandDescription != null && _prolongResoucesCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aircraftDetailProlongResourceCommandDescription, ProlongResoucesCommand));
            }

            var aircraftSpecificationGsmCommandDescription = _commandsConfigurationService.GetCommandDescription("aircraft_specification_gsm");
            if (aircraftSpecificationGsmCommandDescription != null && _specifyAircraftGsmCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aircraftSpecificationGsmCommandDescription, SpecifyAircraftGsmCommand));
            }

            var aikiUninstllCormmandDescription = _commandsConfigurationService.GetCommandDescription("aiki_uninstall");
            if (aikiUninstllCormmandDescription != null && _uninstallAikiGroupFromAircraftCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiUninstllCormmandDescription, UninstallAikiGroupFromAircraftCommand));
            }

            var aikiUninstllFromAikiCommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_uninstall_from_aiki");
            if (aikiUninstllFromAikiCommandDescription != null && _uninstallAikiGroupFromAikiCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiUninstllFromAikiCommandDescription, UninstallAikiGroupFromAikiCommand));
            }

            var aikiMoveToWarehouseCommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_move_to_warehouse");
            if (aikiMoveToWarehouseCommandDescription != null && _moveAikiGroupToWarehouseCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiMoveToWarehouseCommandDescription, MoveAikiGroupToWarehouseCommand));
            }

            var aikiExchangeCommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_exchange");
            if (aikiExchangeCommandDescription != null && _exchangeAikiBetweenAircraftsCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiExchangeCommandDescription, ExchangeAikiBetweenAircraftsCommand));
            }

            var aikiSpecificationV2CommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_specification_v2");
            if (aikiSpecificationV2CommandDescription != null && _specifyAikiV2Command.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiSpecificationV2CommandDescription, SpecifyAikiV2Command));
            }

            var aikiInstallOnAircraftCommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_install");
            if (aikiInstallOnAircraftCommandDescription != null && _installAikiOnAircraftCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiInstallOnAircraftCommandDescription, InstallAikiOnAircraftCommand));
            }

            var aikiInstallOnAikiCommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_install_on_aiki");
            if (aikiInstallOnAikiCommandDescription != null && _installAikiOnAikitCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiInstallOnAikiCommandDescription, InstallAikiOnAikitCommand));
            }

            var aikiRevertMovementHistoryCommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_revert_movement_history");
            if (aikiRevertMovementHistoryCommandDescription != null && _revertAikiMovementHistoryCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiRevertMovementHistoryCommandDescription, RevertAikiMovementHistoryCommand));
            }

            var standardStructureRecalculateCommandDescription = _commandsConfigurationService.GetCommandDescription("standard_structure_recalculate");
            if (standardStructureRecalculateCommandDescription != null && _recalculateStandardToirStructureCommand.CanExecute())
            {
                // Recalculation acts on no entity, so it uses GetCommonAppCommand without
                // isContextable, unlike its GuiToir neighbours.
                commands.Add(GetCommonAppCommand(standardStructureRecalculateCommandDescription, RecalculateStandardToirStructureCommand));
            }

            var aikiCompletnessCommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_completness");
            if (aikiCompletnessCommandDescription != null && _checkCompletnessCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiCompletnessCommandDescription, CheckCompletnessCommand));
            }

            var aircraftDetailFinalizeSpecificationCommandDescription = _commandsConfigurationService.GetCommandDescription("aircraft_detail_finalize_specification");
            if (aircraftDetailFinalizeSpecificationCommandDescription != null && _finalizeSpecificationCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aircraftDetailFinalizeSpecificationCommandDescription, FinalizeSpecificationCommand));
            }

            var aircraftDetailEditRecordingStartDateCommandDescription = _commandsConfigurationService.GetCommandDescription("aircraft_detail_edit_recording_start_date");
            if (aircraftDetailEditRecordingStartDateCommandDescription != null && _editRecordingStartDateCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aircraftDetailEditRecordingStartDateCommandDescription, EditRecordingStartDateCommand));
            }

            var aikiStandardCompletnessCommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_std_completness");
            if (aikiStandardCompletnessCommandDescription != null && _checkStandardCompletnessCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aikiStandardCompletnessCommandDescription, CheckStandardCompletnessCommand));
            }

            var aircraftDetailStandardEditStructureCommandDescription = _commandsConfigurationService.GetCommandDescription("aircraft_standart_detail_edit_structure");
            if (aircraftDetailStandardEditStructureCommandDescription != null && _editStandardDetailStructureCommand.CanExecute())
            {
                commands.Add(GetEntityContextAppCommand(aircraftDetailStandardEditStructureCommandDescription, EditStandardDetailStructureCommand));
            }

            var revertCertificateCommandDescription = _commandsConfigurationService.GetCommandDescription("flexible_spravka_revert");
            if (revertCertificateCommandDescription != null && _revertCertificateCommand.CanExecute())
            {
                // The three Spravka commands use GetControlAndEntityContextAppCommand, which also
                // receives the UI application service.
                commands.Add(GetControlAndEntityContextAppCommand(revertCertificateCommandDescription, RevertCertificateCommand));
            }

            var deliverCertificateCommandDescription = _commandsConfigurationService.GetCommandDescription("flexible_spravka_deliver");
            if (deliverCertificateCommandDescription != null && _deliverCertificateCommand.CanExecute())
            {
                commands.Add(GetControlAndEntityContextAppCommand(deliverCertificateCommandDescription, DeliverCertificateCommand));
            }

            var sendCertificateToReworkCommandDescription = _commandsConfigurationService.GetCommandDescription("flexible_spravka_send_to_rework");
            if (sendCertificateToReworkCommandDescription != null && _sendCertificateToReworkCommand.CanExecute())
            {
                commands.Add(GetControlAndEntityContextAppCommand(sendCertificateToReworkCommandDescription, SendCertificateToReworkCommand));
            }

            var aikiCreateCommandDescription = _commandsConfigurationService.GetCommandDescription("aiki_create");
            if (aikiCreateCommandDescription != null && _createAikiCommand.CanExecute())
            {
                // The aiki_create key maps to AddAiKiCommand, which runs _createAikiCommand.
                commands.Add(GetEntityContextAppCommand(aikiCreateCommandDescription, AddAiKiCommand));
            }

            return commands;
        }

        /// <summary>
        /// Copies ShowLabel into ShowText and UseLargeIcon from the description onto the new app
        /// command. Owner tags it with this provider's fixed name.
        /// </summary>
        private EntityContextAppCommand GetEntityContextAppCommand(CommandDescription commandDescription, RelayCommand command)
        {
            var result = new EntityContextAppCommand(Owner, commandDescription, _currentDataService, command)
            {
                ShowText = commandDescription.ShowLabel,
                UseLargeIcon = commandDescription.UseLargeIcon,
            };

            return result;
        }

        /// <summary>
        /// isContextable defaults to null. Only the close, open and automatic-planning entries
        /// supply one.
        /// </summary>
        private CommonAppCommand GetCommonAppCommand(CommandDescription commandDescription, RelayCommand command, Func<bool> isContextable = null)
        {
            var result = new CommonAppCommand(Owner, commandDescription, command, isContextable)
            {
                ShowText = commandDescription.ShowLabel,
                UseLargeIcon = commandDescription.UseLargeIcon,
            };

            return result;
        }

        /// <summary>
        /// Builds a ControlAndEntityContextAppCommand but returns it typed as
        /// EntityContextAppCommand, and it is added to the IAppCommand list in that form.
        /// </summary>
        private EntityContextAppCommand GetControlAndEntityContextAppCommand(CommandDescription commandDescription, RelayCommand command)
        {
            var result = new ControlAndEntityContextAppCommand(Owner, commandDescription, _currentDataService, _uiApplicationService, command)
            {
                ShowText = commandDescription.ShowLabel,
                UseLargeIcon = commandDescription.UseLargeIcon,
            };

            return result;
        }

        /// <summary>
        /// Constant owner name stamped on every app command this provider creates.
        /// </summary>
        public string Owner
        {
            get { return "ToirControlsModule"; }
        }
    }
}
