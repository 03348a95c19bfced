/*
 * Backs a certificate grid. It loads aircraft, standard certificates and certificate rows through
 * the list-viewer controller, and builds the grid's bands and columns from the selected standard
 * certificate's serialized editing form. RefreshControl does the main work: it reloads the
 * aircraft and standard-certificate sources, keeps the earlier selections where they still exist,
 * rebuilds GridStructure, picks a time period and fills CertificatesSource. The selection setters
 * trigger it or the lighter RefreshCertificatesList. _standardFields is shared by the band builder
 * and the certificate query, so it must be loaded before bands are built. ShowAllColumns hides and
 * restores columns by backing up and restoring their visible indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Controls.CertificateEditor;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.CertificateListViewer;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.CertificateListViewer;
using Dalritor.Toir.Entities.StandardCertificate;
using static Dalritor.Toir.Entities.StandardCertificate.StandardCertificateListViewEditorStructure;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Toir.Controls.CustomGrids.CertificateListViewer
{
    // ReSharper disable once SuggestBaseTypeForParameter.Local
    internal class CertificateListViewerViewModel : DalritorCommonGridViewModel, ICommandsControlViewModel, IRefreshableControl
    {
        /// <summary>
        /// May be null; GetRefreshableEntities then returns an empty array, and no refresh is
        /// forwarded upward.
        /// </summary>
        private readonly IRefreshableControl _parentRefreshableControl;
        private readonly ISecurityService _securityService;
        private readonly ICertificateListViewerController _certificateListViewerController;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;

        /// <summary>
        /// These three command objects serve both the CanExecute checks behind the relay commands
        /// and the execution of add, deliver and revert.
        /// </summary>
        private readonly DeliverCertificateCommand _deliverCertificateSecurityCommand;
        private readonly RevertCertificateCommand _revertCertificateSecurityCommand;
        private readonly CreateCertificateCommand _createCertificateSecurityCommand;

        /// <summary>
        /// The "Spravka" entity type is resolved once here and used for Edit-right checks and for
        /// building the list repository in GetCurrentDataObject.
        /// </summary>
        private readonly EntityType _certificateEntityType;

        /// <summary>
        /// RefreshControl writes several of these backing fields directly and raises the
        /// notifications by hand, so the property setters do not start nested refreshes.
        /// </summary>
        private CertificateViewModel _currentCertificate;
        private SpravkaTipovaya _selectedStandardCertificate;
        private TimePeriodTypeEnum _selectedTimePeriod;
        private Aircraft _selectedAircraft;

        private bool _isAircraftSelectionAllowed;
        private bool _showAllColumns;

        /// <summary>
        /// Standard fields of the selected standard certificate. They are loaded only when its
        /// editing form is non-empty and cleared otherwise, and they are passed to GetCertificates
        /// and matched against template columns.
        /// </summary>
        private List<PoleTipovojSpravki> _standardFields;
        private List<GridBandViewModel> _gridStructure;

        /// <summary>
        /// Taken from the parent once in the constructor; it is null when there is no parent.
        /// </summary>
        private readonly Action<bool, RefreshFormDb> _refreshAction;

        /// <summary>
        /// Running counter that gives bands their VisibleIndex in pre-order. With top bands A
        /// (child A1) and B, A gets 0, A1 gets 1 and B gets 2, because the parent's index is taken
        /// before its ChildBands are built.
        /// </summary>
        private int _currentBandVisibleIndex;

        public IUIApplicationService UiApplicationService { get; }

        /// <summary>
        /// Creates the empty sources and the commands but loads no data; only the aircraft overload
        /// below calls RefreshControl.
        /// </summary>
        public CertificateListViewerViewModel(IRefreshableControl parentRefreshableControl,
                                              IUIApplicationService uiApplicationService,
                                              ISecurityService securityService,
                                              IGuiAircraftCommands guiAircraftCommands,
                                              ICertificateListViewerController certificateListViewerController,
                                              IDataStructService dataStructService,
                                              IEntityCommandFactory entityCommandFactory,
                                              IEntityRepositoryFactory entityRepositoryFactory,
                                              IWpfContextMenuService wpfContextMenuService,
                                              IConfigurationService configurationService) : base(wpfContextMenuService, securityService, uiApplicationService, configurationService)
        {
            UiApplicationService = uiApplicationService;

            _parentRefreshableControl = parentRefreshableControl;
            _refreshAction = _parentRefreshableControl?.GetRefreshAction();

            _securityService = securityService;
            _certificateListViewerController = certificateListViewerController;

            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;

            CertificatesSource = new ObservableList<CertificateViewModel>();
            StandartCertificatesSource = new ObservableList<SpravkaTipovaya>();
            AircraftsSource = new ObservableList<Aircraft>();

            AddCommand = new RelayCommand(DoAdd, CanAdd);
            EditCommand = new RelayCommand(DoEdit, CanEdit);
            DeleteCommand = new RelayCommand(DoDelete, CanDelete);
            ViewCommand = new RelayCommand(DoView, CanView);
            DeliverCertificateCommand = new RelayCommand(DoDeliverCertificate, CanDeliverCertificate);
            RevertCertificateCommand = new RelayCommand(DoRevertCertificate, CanRevertCertificate);
            RefreshCommand = new RelayCommand(DoRefresh);

            _deliverCertificateSecurityCommand = new DeliverCertificateCommand(securityService, guiAircraftCommands);
            _revertCertificateSecurityCommand = new RevertCertificateCommand(securityService, guiAircraftCommands);
            _createCertificateSecurityCommand = new CreateCertificateCommand(securityService, guiAircraftCommands);

            _certificateEntityType = dataStructService.GetModel().GetEntityType("Spravka");
        }

        /// <summary>
        /// Sets the starting aircraft and selection mode, then runs a full refresh that scans for
        /// the first time period that has certificates.
        /// </summary>
        public CertificateListViewerViewModel(Aircraft aircraft,
                                              bool isAircraftSelectionAllowed,
                                              IRefreshableControl parentRefreshableControl,
                                              IUIApplicationService uiApplicationService,
                                              ISecurityService securityService,
                                              IGuiAircraftCommands guiAircraftCommands,
                                              ICertificateListViewerController certificateListViewerController,
                                              IDataStructService dataStructService,
                                              IEntityCommandFactory entityCommandFactory,
                                              IEntityRepositoryFactory entityRepositoryFactory,
                                              IWpfContextMenuService wpfContextMenuService,
                                              IConfigurationService configurationService) : this(parentRefreshableControl,
                                                                                                uiApplicationService,
                                                                                                securityService,
                                                                                                guiAircraftCommands,
                                                                                                certificateListViewerController,
                                                                                                dataStructService,
                                                                                                entityCommandFactory,
                                                                                                entityRepositoryFactory,
                                                                                                wpfContextMenuService,
                                                                                                configurationService)
        {
            // Assigned to the fields rather than the properties, so the SelectedAircraft setter
            // does not trigger its own refresh before the explicit one below.
            _selectedAircraft = aircraft;
            _isAircraftSelectionAllowed = isAircraftSelectionAllowed;
            RefreshControl(false);
        }

        private void DoRefresh()
        {
            // The current period is kept only while the list has rows. An empty list causes the
            // periods to be scanned again for one that yields certificates.
            RefreshControl(CertificatesSource.Count > 0);
        }

        public List<GridBandViewModel> GridStructure
        {
            get => _gridStructure;
            set => SetPropertyValue(ref _gridStructure, value, nameof(GridStructure));
        }

		public ObservableList<CertificateViewModel> CertificatesSource { get; }

        public CertificateViewModel CurrentCertificate
        {
            get => _currentCertificate;
            set
            {
                // Command availability and the base class's current-data notification are updated
                // only on a real change of selection.
                var changed = SetPropertyValue(ref _currentCertificate, value, nameof(CurrentCertificate));
                if (!changed)
                {
                    return;
                }
                OnCurrentCertificatePropertiesChanged();
                OnCurrentDataChanged();
            }
        }

        public ObservableList<SpravkaTipovaya> StandartCertificatesSource { get; }

        public SpravkaTipovaya SelectedStandardCertificate
        {
            get => _selectedStandardCertificate;
            set
            {
                var changed = SetPropertyValue(ref _selectedStandardCertificate, value, nameof(SelectedStandardCertificate));
                if (changed)
                {
                    // A different standard certificate rebuilds the whole grid but keeps the
                    // chosen time period.
                    RefreshControl(true);
                }
            }
        }

        public ObservableList<Aircraft> AircraftsSource { get; }

        public Aircraft SelectedAircraft
        {
            get => _selectedAircraft;
            set
            {
                var changed = SetPropertyValue(ref _selectedAircraft, value, nameof(SelectedAircraft));
                if (changed)
                {
                    // A different aircraft rebuilds everything and scans the time periods again
                    // from the lowest.
                    RefreshControl(false);
                }
            }
        }

        public TimePeriodTypeEnum SelectedTimePeriod
        {
            get => _selectedTimePeriod;
            set
            {
                var changed = SetPropertyValue(ref _selectedTimePeriod, value, nameof(SelectedTimePeriod));
                if (changed)
                {
                    // A period change only reloads the rows; sources and grid structure stay as
                    // they are.
                    RefreshCertificatesList();
                }
            }
        }

        public bool IsCurrentCertificateDelivered
        {
            // Only a flag equal to true counts as delivered, and with no current certificate the
            // result is false.
            get => CurrentCertificate != null && CurrentCertificate.Entity.Spravka_raznesena == true;
        }

        public bool ShowAllColumns
        {
            get => _showAllColumns;
            set
            {
                var changed = SetPropertyValue(ref _showAllColumns, value, nameof(ShowAllColumns));

                if (!changed)
                {
                    return;
                }

                // Hiding: every band and column first records its current visible index, and only
                // then are hideable columns hidden. The later restore can then put back the layout
                // that existed before hiding.
                if (!value)
                {
                    foreach (var gridBandViewModel in GridStructure)
                    {
                        HandleVisibleIndex(gridBandViewModel, true);
                    }

                    foreach (var gridBandViewModel in GridStructure)
                    {
                        ChangeShowAllColumns(gridBandViewModel, false);
                    }
                }

                // Showing: all top bands are hidden first and then shown again recursively in the
                // order of their backed-up indices, so each band and column gets back its former
                // position.
                if (value)
                {
                    foreach (var gridBandViewModel in GridStructure)
                    {
                        gridBandViewModel.Visible = false;
                    }

                    foreach (var gridBandViewModel in GridStructure.OrderBy(b => b.VisibleIndexBackup))
                    {
                        HandleVisibleIndex(gridBandViewModel, false);
                    }
                }
            }
        }

        /// <summary>
        /// Recursive. With value false, columns marked AllowToHide are hidden and the others keep
        /// their state. With value true, every column is shown. A band stays visible only if it
        /// still has a visible column or a visible child band. For example, a band whose columns
        /// and child bands all hold only hideable columns ends up hidden.
        /// </summary>
        private void ChangeShowAllColumns(GridBandViewModel band, bool value)
        {
            var bandHasVisibleColumn = false;
            foreach (var gridColumnViewModel in band.Columns)
            {
                if (gridColumnViewModel.AllowToHide || value)
                {
                    gridColumnViewModel.Visible = value;
                }
                if (!bandHasVisibleColumn && gridColumnViewModel.Visible)
                {
                    bandHasVisibleColumn = true;
                }
            }

            var bandHasVisibleBand = false;
            foreach (var childBand in band.Bands)
            {
                ChangeShowAllColumns(childBand, value);
                if (!bandHasVisibleBand && childBand.Visible)
                {
                    bandHasVisibleBand = true;
                }
            }

            band.Visible = bandHasVisibleBand || bandHasVisibleColumn;
        }

        /// <summary>
        /// Depth-first walk over a band, its columns and its child bands. With backup true it only
        /// saves visible indices. With backup false it makes each item visible and restores its
        /// saved index, taking columns and child bands in backup order.
        /// </summary>
        private void HandleVisibleIndex(GridBandViewModel band, bool backup)
        {
            if (backup)
            {
                band.BackupVisibleIndex();
            }
            else
            {
                band.Visible = true;
                band.RestoreVisibleIndex();
            }

            foreach (var gridColumnViewModel in band.Columns.OrderBy(b => b.VisibleIndexBackup))
            {
                if (backup)
                {
                    gridColumnViewModel.BackupVisibleIndex();
                }
                else
                {
                    gridColumnViewModel.Visible = true;
                    gridColumnViewModel.RestoreVisibleIndex();
                }
            }

            foreach (var childBand in band.Bands.OrderBy(b => b.VisibleIndexBackup))
            {
                HandleVisibleIndex(childBand, backup);
            }
        }

        private bool CanAdd()
        {
            return _createCertificateSecurityCommand.CanExecute();
        }

        private bool CanEdit()
        {
            // A certificate can be edited only when it is not yet delivered and the user has the
            // Edit right on the certificate entity type.
            return (CurrentCertificate != null && CurrentCertificate.Entity.Spravka_raznesena != true) && _securityService.IsSecurityAllowed(_certificateEntityType, SecurityRightTypes.Edit);
        }

        private bool CanDelete()
        {
            // Deletion uses the same conditions as editing, including the Edit right.
            return (CurrentCertificate != null) && CurrentCertificate.Entity.Spravka_raznesena != true && _securityService.IsSecurityAllowed(_certificateEntityType, SecurityRightTypes.Edit);
        }

        private bool CanView()
        {
            // Delivered certificates can only be viewed, which is the opposite condition to Edit
            // and Delete.
            return IsCurrentCertificateDelivered;
        }

        private bool CanDeliverCertificate()
        {
            // Delivery needs an undelivered certificate that has saved flights, and the deliver
            // security command must also allow it.
            return CurrentCertificate != null && CurrentCertificate.Entity.Spravka_raznesena != true && CurrentCertificate.Entity.HasSavedFlights() && _deliverCertificateSecurityCommand.CanExecute();
        }

        private bool CanRevertCertificate()
        {
            // Revert is possible only for a delivered certificate and only when the revert
            // security command allows it.
            return IsCurrentCertificateDelivered && _revertCertificateSecurityCommand.CanExecute();
        }

        public bool IsAircraftSelectionAllowed
        {
            get => _isAircraftSelectionAllowed;
            set => SetPropertyValue(ref _isAircraftSelectionAllowed, value, nameof(IsAircraftSelectionAllowed));
        }

        public bool SelectStandartCertificateIsVisible
        {
            // The standard-certificate picker is shown only when there are at least two to choose
            // from.
            get => StandartCertificatesSource.Count > 1; 
        }

        public RelayCommand AddCommand { get; }
        public RelayCommand EditCommand { get; }
        public RelayCommand DeleteCommand { get; }
        public RelayCommand ViewCommand { get; }
        public RelayCommand DeliverCertificateCommand { get; }
        public RelayCommand RevertCertificateCommand { get; }

		/// <summary>
		/// Reloads this control while keeping the current period, then optionally forwards the same
		/// arguments to the parent's refresh action.
		/// </summary>
		public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            RefreshControl(true);

            if (refreshParent)
            {
                _refreshAction?.Invoke(refreshParent, refreshFromDb);
            }
        }

        public IEnumerable<IEntity> GetRefreshableEntities() => _parentRefreshableControl != null ? _parentRefreshableControl.GetRefreshableEntities() : new IEntity[]{};

        /// <summary>
        /// Hands out this control's Refresh as a delegate, so a child control can chain its
        /// refreshes up through this one.
        /// </summary>
        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            return Refresh;
        }

        public RelayCommand RefreshCommand { get; }

        private void DoAdd()
        {
            // The create command receives the current aircraft and standard certificate as a pair.
            // The rows are then reloaded for the current period.
            _createCertificateSecurityCommand.Execute(Tuple.Create(SelectedAircraft, SelectedStandardCertificate));
            RefreshCertificatesList();
        }

        /// <summary>
        /// Reached through EditCommand only when CanEdit holds, so a current certificate exists.
        /// After the validating edit dialog the row is told its entity changed, and command
        /// availability is checked again.
        /// </summary>
        public void DoEdit()
        {
            _entityCommandFactory.EntityEdit(new EntityEditCommandContext
            {
                Entity = CurrentCertificate.Entity,
                ShowDialog = true,
                NeedValidate = true
            });
            CurrentCertificate.OnEntityUpdated();
            OnCurrentCertificatePropertiesChanged();
        }

        public void DoDelete()
        {
            // Only the removal request is made here; CertificatesSource is not changed by this
            // method.
            _entityCommandFactory.Remove(new[] { CurrentCertificate.Entity });
        }

        public void DoView()
        {
            _entityCommandFactory.ViewEntity(new EntityEditCommandContext
            {
                Entity = CurrentCertificate.Entity,
                ShowDialog = true
            });
            // The view dialog may change the certificate's state. If it is no longer delivered
            // afterwards, the row and the command states are updated.
            if (!IsCurrentCertificateDelivered)
            {
                CurrentCertificate?.OnEntityUpdated();
                OnCurrentCertificatePropertiesChanged();
            }
        }

        private void DoDeliverCertificate()
        {
            // After delivery the entity's state has changed, so the row is updated and every
            // selection-dependent command is re-queried.
            _deliverCertificateSecurityCommand.Execute(CurrentCertificate.Entity);
            CurrentCertificate.OnEntityUpdated();
            OnCurrentCertificatePropertiesChanged();
        }

        private void DoRevertCertificate()
        {
            // Same follow-up as delivery: the row is updated and the commands are re-queried after
            // the revert.
            _revertCertificateSecurityCommand.Execute(CurrentCertificate.Entity);
            CurrentCertificate.OnEntityUpdated();
            OnCurrentCertificatePropertiesChanged();
        }

        private void RefreshCertificatesList()
        {
            // Without a selected standard certificate the existing rows are left untouched.
            if (SelectedStandardCertificate != null)
            {
                CertificatesSource.ReplaceContents(GetCertificateModels().Select(CreateCertificateViewModel));
            }
        }

        /// <summary>
        /// Full reload. Previous selections are captured first because replacing the sources would
        /// otherwise lose them. keepPeriod chooses between reusing the selected period and scanning
        /// for a non-empty one.
        /// </summary>
        private void RefreshControl(bool keepPeriod)
        {
            var prevSelectedStdCert = SelectedStandardCertificate;
            var prevSelectedAircraft = SelectedAircraft;
            var selectedCertificate = CurrentCertificate?.Entity;

            // A selectable aircraft is kept if it is still in the reloaded list; otherwise the
            // first aircraft is used, or null if the list is empty.
            if (_isAircraftSelectionAllowed)
            {
                // The field is cleared and the change notification raised by hand, so the setter
                // does not start another refresh. The backing field is then set directly below,
                // and its notification is raised just after.
                _selectedAircraft = null;
                OnPropertyChanged(nameof(SelectedAircraft));
                AircraftsSource.ReplaceContents(_certificateListViewerController.GetAircrafts());
                _selectedAircraft = AircraftsSource.Contains(prevSelectedAircraft)
                    ? prevSelectedAircraft
                    : AircraftsSource.FirstOrDefault();
                OnPropertyChanged(nameof(SelectedAircraft));
            }
            else
            {
                // With selection disabled, the aircraft source is filled from the fixed aircraft
                // alone.
                AircraftsSource.ReplaceContents(prevSelectedAircraft);
            }

            // Standard certificates depend on the aircraft chosen above and follow the same
            // keep-or-first rule. The field is assigned directly so the setter's RefreshControl
            // does not recurse.
            StandartCertificatesSource.ReplaceContents(_certificateListViewerController.GetStandardCertificates(SelectedAircraft));
            _selectedStandardCertificate = StandartCertificatesSource.Contains(prevSelectedStdCert)
                ? prevSelectedStdCert
                : StandartCertificatesSource.FirstOrDefault();
            OnPropertyChanged(nameof(SelectedStandardCertificate));

            // An empty editing form gives an empty grid structure. Rows are still loaded unless no
            // standard certificate exists at all, in which case the list is cleared and the
            // refresh stops.
            if (string.IsNullOrWhiteSpace(SelectedStandardCertificate?.Forma_redaktirovaniya))
            {
                _standardFields?.Clear();
                GridStructure = new List<GridBandViewModel>();

                if (SelectedStandardCertificate == null)
                {
                    CertificatesSource.Clear();
                    return;
                }
            }
            else
            {
                // Must come before the bands are built, because CreateBandViewModel keeps only
                // columns that match an entry in _standardFields.
                _standardFields = _certificateListViewerController.GetStandardFields(SelectedStandardCertificate);
                // Reset through the field so the setter's backup and restore pass does not run
                // over the structure about to be built.
                _showAllColumns = true;
                OnPropertyChanged(nameof(ShowAllColumns));

                var formTemplate = StandardCertificateListViewEditorStructure
                    .Deserialize(SelectedStandardCertificate.Forma_redaktirovaniya);
                // Band numbering restarts at zero for each new structure.
                _currentBandVisibleIndex = 0;
                GridStructure = formTemplate.Bands.Select(b => CreateBandViewModel(b, true, formTemplate.Columns)).ToList();
            }
            var certificateModels = new List<CertificateModel>();

            if (keepPeriod)
            {
                certificateModels = GetCertificateModels();
            }
            else
            {
                // Periods are tried in ascending numeric order and the first one that returns
                // certificates stays selected. With values 0, 1 and 2, if 0 is empty and 1 has
                // rows, period 1 is chosen. If none has rows, the last value remains selected with
                // an empty list.
                foreach (var timePeriodTypeEnum in Enum.GetValues(typeof(TimePeriodTypeEnum)).Cast<TimePeriodTypeEnum>().OrderBy(v => (int)v))
                {
                    _selectedTimePeriod = timePeriodTypeEnum;
                    certificateModels = GetCertificateModels();

                    if (certificateModels.Count > 0)
                    {
                        break;
                    }
                }
                OnPropertyChanged(nameof(SelectedTimePeriod));
            }

            CertificatesSource.ReplaceContents(certificateModels.Select(CreateCertificateViewModel));

            // The earlier selection is found again by comparing entities with ==. If it is gone,
            // CurrentCertificate becomes null.
            if (selectedCertificate != null)
            {
                CurrentCertificate = CertificatesSource.FirstOrDefault(c => c.Entity == selectedCertificate);
            }
        }

        private List<CertificateModel> GetCertificateModels()
        {
            // Reads the _selectedTimePeriod field, which the period scan in RefreshControl sets
            // before each call.
            return _certificateListViewerController.GetCertificates(SelectedStandardCertificate, SelectedAircraft, _standardFields, _selectedTimePeriod);
        }

        private CertificateViewModel CreateCertificateViewModel(CertificateModel certificateModel)
        {
            var viewModel = new CertificateViewModel(certificateModel.Entity, this);
            foreach (var fieldsTotal in certificateModel.FieldsTotals)
            {
                // Totals are keyed by the field UID string, the same form used as the column
                // FieldName in CreateColumnViewModel.
                viewModel.FieldsTotals.Add(fieldsTotal.Key.UID.ToString(), fieldsTotal.Value.StringPresentation);
            }

            return viewModel;
        }

        /// <summary>
        /// Builds a band and, recursively, its child bands. It attaches only the template columns
        /// that belong to this band id and whose field exists among the standard fields and is not
        /// tied to a calendar counter.
        /// </summary>
        private GridBandViewModel CreateBandViewModel(StandardCertificateListViewBandStructure bandModel, bool allowResizing, IEnumerable<StandardCertificateListViewColumnStructure> allColumnModels)
        {   
            var bandViewModel = new GridBandViewModel
            {
                BandId = bandModel.Id,
                Header = bandModel.Caption,
                Width = bandModel.BandWidth,
                AllowResizing = allowResizing,
                VisibleIndex = _currentBandVisibleIndex++,
                Visible = true,
                Bands = bandModel.ChildBands.Select(b => CreateBandViewModel(b, true, allColumnModels)).ToList(),
                Columns = new List<GridColumnViewModel>()
            };

            var bandColumnModels = allColumnModels.Where(c => c.BandId == bandModel.Id);
            foreach (var columnModel in bandColumnModels)
            {
                // The template stores the field reference as text, so it is compared with the
                // UID's string form.
                var standardField = _standardFields.FirstOrDefault(f => f.UID.ToString() == columnModel.PoleId && !f.Spravochnik_schetchikov.IsCalendar);

                if (standardField != null)
                {
                    bandViewModel.Columns.Add(CreateColumnViewModel(columnModel, standardField));
                }
            }

            return bandViewModel;
        }

        private static GridColumnViewModel CreateColumnViewModel(StandardCertificateListViewColumnStructure columnModel, PoleTipovojSpravki standardField)
        {
            // A missing visible index becomes 0, so the column is shown; -1 or lower hides it. A
            // missing width becomes 0, and a missing caption falls back to the field name.
            var itemVisibleIndex = columnModel.VisibleIndex ?? 0;
            var columnViewModel = new GridColumnViewModel
            {
                FieldName = standardField.UID.ToString(),
                Header = columnModel.Caption ?? standardField.Name,
                Width = columnModel.ColumnWidth ?? default(int),
                VisibleIndex = itemVisibleIndex,
                Visible = itemVisibleIndex > -1,
                AllowToHide = standardField.UsedInDataEditing == false,
                UnboundType = DevExpress.Data.UnboundColumnType.String,
                AllowEditing = DevExpress.Utils.DefaultBoolean.False,
                BandId = columnModel.BandId.ToString(),
                RowIndex = columnModel.RowIndex ?? 0,
                IsFixed = false,
            };

            return columnViewModel;
        }

        /// <summary>
        /// Re-queries every command that depends on the current certificate. Add and Refresh are
        /// not included, since their conditions do not involve the selection.
        /// </summary>
        private void OnCurrentCertificatePropertiesChanged()
        {
            OnPropertyChanged(nameof(IsCurrentCertificateDelivered));
            DeleteCommand.OnCanExecuteChanged();
            EditCommand.OnCanExecuteChanged();
            ViewCommand.OnCanExecuteChanged();
            RevertCertificateCommand.OnCanExecuteChanged();
            DeliverCertificateCommand.OnCanExecuteChanged();
        }

        public override CurrentDataObject GetCurrentDataObject()
        {
            // The data context always covers all listed certificate entities. Its selection part
            // is null when no row is current and holds just the current entity otherwise.
            if (CurrentCertificate == null)
            {
                return new CurrentDataObject(new EntityListDataContext(_entityRepositoryFactory.GetListEntitiesRepositoryWithDefaultSettings(CertificatesSource.Select(c => c.Entity).Cast<IEntity>(), _certificateEntityType), null));
            }

            return new CurrentDataObject(new EntityListDataContext(_entityRepositoryFactory.GetListEntitiesRepositoryWithDefaultSettings(CertificatesSource.Select(c => c.Entity).Cast<IEntity>(), _certificateEntityType), new []{ CurrentCertificate.Entity }));
        }

        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            // Standard commands are keyed by their CommandName text, while deliver and revert use
            // fixed string keys. ExportListCommand comes from the base grid view model.
            var result = new Dictionary<string, RelayCommand>
            {
                {CommandName.Add.ToString(), AddCommand},
                {CommandName.Edit.ToString(), EditCommand},
                {CommandName.View.ToString(), ViewCommand},
                {CommandName.Delete.ToString(), DeleteCommand},
                {CommandName.ExportList.ToString(), ExportListCommand},
                {CommandName.Refresh.ToString(), RefreshCommand},
                {"flexible_spravka_deliver", DeliverCertificateCommand},
                {"flexible_spravka_revert", RevertCertificateCommand}
            };
            return result;
        }
    }
}
