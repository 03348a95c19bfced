/*
 * Builds the state behind the editor grid for one certificate. The controller supplies the
 * standard fields and the flight models. LoadFlights turns those models into future, present and
 * past FlightViewModel groups, and CreateGridStructure turns the standard certificate's edit form
 * into bands and columns; each column's FieldName is an index into the standard fields. Flights
 * and fields call OnUiPropertiesChanged after every edit, which re-evaluates IsChanged and the
 * Save command. SaveChanges validates, saves the present group, deletes recorded flights, logs and
 * reloads through Refresh. ShowAllColumns backs up band and column places before hiding anything,
 * so they can be restored later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Log;
using Dalritor.Toir.Entities.Models;
using Dalritor.Toir.Entities.StandardCertificate;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.EditorForm;
using DevExpress.Utils;

namespace Dalritor.Toir.Controls.CertificateEditor
{
    /// <summary>
    /// Редактор справки о налёте: рейсы справки (текущие), а для сравнения прошлые и будущие рейсы
    /// того же ВС по той же типовой справке, с полями типовой справки в колонках. Колонки и их
    /// группы берутся из формы редактирования типовой справки.
    /// </summary>
    public class CertificateEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// Log action chosen by the caller; SaveChanges writes it with the Error stage when saving
        /// throws and with the Finish stage on success.
        /// </summary>
        private readonly ToirLogAction _logAction;
        /// <summary>
        /// The control the editor was opened from; it may be null, which is why Refresh reaches it
        /// through a null-conditional call.
        /// </summary>
        private readonly IRefreshableControl _activeWorkspaceControl;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly ICertificateEditorController _certificateEditorController;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IModelLogService _modelLogService;
        private readonly IExpressionValidator _expressionValidator;
        /// <summary>
        /// Read once in the constructor and passed to every controller call that builds flight
        /// models. A column's FieldName is an index into this list, and GetFieldTotalText uses the
        /// same index on each flight's CertificateFields, so the list must keep its order for the
        /// editor's whole life.
        /// </summary>
        private readonly List<PoleTipovojSpravki> _standardFields;
        /// <summary>
        /// Flights waiting to be deleted at the next save. SaveChanges deletes only the ones that
        /// are not new, then clears the list; RejectChanges clears it without deleting anything.
        /// </summary>
        private readonly List<Rejs> _deletedFlights = new List<Rejs>();

        private List<GridBandViewModel> _gridStructure;
        /// <summary>
        /// Starts true, so the grid first shows every column in the place given by the layout.
        /// </summary>
        private bool _showAllColumns = true;
        /// <summary>
        /// Hands out band VisibleIndex values in creation order while CreateGridStructure runs. In
        /// the band initializer VisibleIndex is assigned before the child bands are built, so a
        /// parent is numbered before its children: top band A with children B and C, then top band
        /// D, gives A=0, B=1, C=2, D=3.
        /// </summary>
        private int _currentBandVisibleIndex;

        public CertificateEditorViewModel(Spravka certificate, CertificateEditorMode mode, ToirLogAction logAction,
            IRefreshableControl activeWorkspaceControl,
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IGuiAircraftCommands guiAircraftCommands,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IExpressionEvaluator expressionEvaluator,
            ICertificateEditorController certificateEditorController,
            IFlightController flightController,
            IExpressionParsing expressionParsing,
            IEntityCommandFactory entityCommandFactory,
            IEditorFormFactory editorFormWpfFactory,
            IEntityRepositoryFactory entityRepositoryFactory,
            IUIEntityManager uiEntityManager,
            IWpfContextMenuService wpfContextMenuService,
            IExpressionConverter expressionConverter,
            IModelLogService modelLogService,
            IExpressionValidator expressionValidator)
        {
            // Only the certificate is checked for null; the other services are stored as given.
            Certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
            _logAction = logAction;
            _activeWorkspaceControl = activeWorkspaceControl;
            _uiApplicationService = uiApplicationService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _certificateEditorController = certificateEditorController;
            _expressionParsing = expressionParsing;
            _entityCommandFactory = entityCommandFactory;
            _uiEntityManager = uiEntityManager;
            _expressionConverter = expressionConverter;
            _modelLogService = modelLogService;
            _expressionValidator = expressionValidator;
            WpfContextMenuService = wpfContextMenuService;

            // The standard fields are fetched first because the editor model, every flight model
            // and the grid columns are all built against this same list.
            _standardFields = _certificateEditorController.GetStandardFields(certificate.Tipovaya_spravka, CertificateEditorController.AdditionalProperties).ToList();
            var model = _certificateEditorController.GetCertificateEditorModel(certificate, _standardFields);
            // A delivered certificate is only viewed: its flights already count in the working time.
            EditorMode = model.IsDelivered == true ? CertificateEditorMode.View : mode;

            // Adding is disabled in View mode; Save needs both CanSave and IsChanged, and
            // OnUiPropertiesChanged re-raises its CanExecute.
            AddFlightCommand = new RelayCommand(DoAddFlight, () => EditorMode != CertificateEditorMode.View);
            SaveCommand = new RelayCommand(() => SaveChanges(), () => CanSave && IsChanged);
            RefreshCommand = new RelayCommand(() => Refresh());

            // Flights are loaded before the grid is built. The grid and the summaries depend only
            // on the standard fields, the edit form and the mode, not on the flights.
            LoadFlights(model);
            var gridStructure = CreateGridStructure();
            // GetColumns collects columns recursively through nested bands, so every column at any
            // depth gets exactly one summary. With the Custom summary type the grid leaves
            // computing the value to code outside its built-in aggregates.
            Summaries = GetColumns(gridStructure)
                .Select(column => new SummaryViewModel { FieldName = column.FieldName, Type = DevExpress.Data.SummaryItemType.Custom })
                .ToList();
            // Assigned last, so the property-changed notification carries a complete structure;
            // until then the ShowAllColumns setter returns early because GridStructure is null.
            GridStructure = gridStructure;
        }

        public Spravka Certificate { get; }

        public CertificateEditorMode EditorMode { get; }

        public IWpfContextMenuService WpfContextMenuService { get; }

        /// <summary>
        /// Flights of the editor: the certificate's own ("2_Present"), and the latest ones before
        /// ("3_Past") and after ("1_Future") them.
        /// </summary>
        public ObservableList<FlightViewModel> Flights { get; } = new ObservableList<FlightViewModel>();

        public List<GridBandViewModel> GridStructure
        {
            get => _gridStructure;
            private set => SetPropertyValue(ref _gridStructure, value, nameof(GridStructure));
        }

        /// <summary>
        /// When false, the columns that may be hidden (fields not used for data entry) are hidden;
        /// showing them again restores the bands' and columns' places.
        /// </summary>
        public bool ShowAllColumns
        {
            get => _showAllColumns;
            set
            {
                // SetPropertyValue returns false when the value did not change, so setting the
                // same value again does nothing.
                if (!SetPropertyValue(ref _showAllColumns, value, nameof(ShowAllColumns)) || GridStructure == null)
                {
                    return;
                }

                if (!value)
                {
                    // Every band, column and child band is backed up before anything is hidden, so
                    // the saved places are the ones shown at that moment.
                    GridStructure.ForEach(band => HandleVisibleIndex(band, true));
                    GridStructure.ForEach(band => ChangeShowAllColumns(band, false));
                }
                else
                {
                    // Every top band is hidden first and then shown again one by one in backed-up
                    // order, so the grid receives them in their former sequence.
                    // HandleVisibleIndex(false) also makes every column and child band visible.
                    GridStructure.ForEach(band => band.Visible = false);
                    foreach (var band in GridStructure.OrderBy(b => b.VisibleIndexBackup))
                    {
                        HandleVisibleIndex(band, false);
                    }
                }
            }
        }

        /// <summary>
        /// One total per field column: the sum of the field over the certificate's own flights.
        /// </summary>
        public List<SummaryViewModel> Summaries { get; private set; } = new List<SummaryViewModel>();

        public RelayCommand AddFlightCommand { get; }

        public RelayCommand SaveCommand { get; }

        public RelayCommand RefreshCommand { get; }

        /// <summary>
        /// View mode, whether asked for or forced because the certificate is delivered, disables
        /// saving.
        /// </summary>
        public bool CanSave => EditorMode != CertificateEditorMode.View;

        /// <summary>
        /// A new certificate counts as changed even when untouched, so Save is enabled for it from
        /// the start.
        /// </summary>
        public bool IsChanged => Certificate.IsChanged || Certificate.IsNew || _deletedFlights.Any() || Flights.Any(flight => flight.IsChanged);

        public string ChangebleObjectDisplayName => Certificate.ToString();

        /// <summary>
        /// Called by the flights and fields after the user changed one of them.
        /// </summary>
        public void OnUiPropertiesChanged()
        {
            // Both notifications are needed: bindings to IsChanged update, and the Save button
            // re-queries CanExecute.
            OnPropertyChanged(nameof(IsChanged));
            SaveCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Called by a flight that was deleted, or deleted itself from its edit dialog.
        /// </summary>
        public void RemoveFlghtViewModel(FlightViewModel flight)
        {
            // Only the shown list changes here; the view model is dropped and the changed state is
            // re-evaluated.
            Flights.Remove(flight);
            OnUiPropertiesChanged();
        }

        /// <summary>
        /// Validates the certificate and saves it with its changed flights and fields. Returns false
        /// when a rule is broken or the save failed.
        /// </summary>
        public bool SaveChanges()
        {
            var brokenRuleArgs = new BrokenRuleArgs();
            // Validation runs before any entity is collected; when a rule is broken its
            // description is shown and nothing is saved.
            if (!Certificate.Validate(_expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator, brokenRuleArgs))
            {
                _uiApplicationService.ShowMessage(brokenRuleArgs.Description, "Ошибка при сохранении", ButtonsType.Ok, IconType.Error);
                return false;
            }

            // Only the present group is saved; past and future flights are shown for comparison
            // and are never written here.
            var presentFlights = Flights.Where(flight => flight.GroupName == FlightGroups.PRESENT_GROUP_NAME).ToArray();
            // The certificate is always in the list, even when only flights or fields changed.
            var entities = new List<IEntity> { Certificate };
            entities.AddRange(presentFlights.Where(flight => flight.IsChanged).Select(flight => flight.ChangedEntity));
            // For a field the flight did not have yet, GetChangedEntity creates a new field entity
            // linked to its standard field and flight.
            entities.AddRange(presentFlights.SelectMany(flight => flight.CertificateFields).Where(field => field.IsChanged).Select(field => field.GetChangedEntity()));
            try
            {
                // The save runs before the deletions. If it throws, the deletions are skipped and
                // _deletedFlights keeps its entries for the next attempt.
                _uiEntityManager.SaveEntities(entities);
                if (_deletedFlights.Any())
                {
                    // Flights that were never stored are left out of the delete call, but the list
                    // is still cleared.
                    _uiEntityManager.DeleteEntities(_deletedFlights.Cast<IEntity>().Where(flight => !flight.IsNew).ToArray());
                    _deletedFlights.Clear();
                }
            }
            catch (Exception exception)
            {
                // The exception message is logged against the certificate's aircraft and shown to
                // the user; returning false leaves the unsaved edits in place.
                _modelLogService.AddLogAction(LogAction.ToirCustomMethod, ToirLogMessage.GetMessage(_logAction, ToirLogActionStage.Error, Certificate.VS, exception.Message));
                _uiApplicationService.ShowMessage(exception.Message, "Ошибка при сохранении", ButtonsType.Ok, IconType.Error);
                return false;
            }

            _modelLogService.AddLogAction(LogAction.ToirCustomMethod, ToirLogMessage.GetMessage(_logAction, ToirLogActionStage.Finish, Certificate.VS));
            // Refresh rebuilds every FlightViewModel from the stored data, so the changed flags
            // start clean again, and it refreshes the parent control.
            Refresh();
            return true;
        }

        /// <summary>
        /// Drops the unsaved changes and shows the stored certificate again.
        /// </summary>
        public void RejectChanges()
        {
            // Changes are rejected on the entities first, so the reload below reads stored values.
            Certificate.RejectChanges();
            foreach (var flight in Flights)
            {
                flight.Entity.RejectChanges();
            }

            _deletedFlights.Clear();
            // A new certificate has no stored flights to load, so its current list is kept.
            if (!Certificate.IsNew)
            {
                LoadFlights(_certificateEditorController.GetCertificateEditorModel(Certificate, _standardFields));
            }

            OnUiPropertiesChanged();
        }

        /// <summary>
        /// Reloads the flights; the control the editor was opened from is refreshed too when asked.
        /// </summary>
        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            // Same guard as in RejectChanges: a certificate that was never saved is not reloaded.
            if (!Certificate.IsNew)
            {
                LoadFlights(_certificateEditorController.GetCertificateEditorModel(Certificate, _standardFields));
            }

            if (refreshParent)
            {
                // The first argument false is passed to the parent control's Refresh together with
                // the caller's refreshFromDb choice.
                _activeWorkspaceControl?.Refresh(false, refreshFromDb);
            }

            OnUiPropertiesChanged();
        }

        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            // Only the certificate is reported, not its flights or fields.
            return new IEntity[] { Certificate };
        }

        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            // The delegate is always invoked with both arguments, so the default parameter values
            // of Refresh do not apply through it.
            return Refresh;
        }

        /// <summary>
        /// Total of a field over the certificate's own flights, in the form of the field's data
        /// type; empty when no flight has a value.
        /// </summary>
        public string GetFieldTotalText(int fieldIndex)
        {
            // fieldIndex comes from a column's FieldName, so each present flight must have at
            // least fieldIndex + 1 fields.
            var fields = Flights.Where(flight => flight.GroupName == FlightGroups.PRESENT_GROUP_NAME)
                .Select(flight => flight.CertificateFields[fieldIndex])
                .ToArray();
            var values = fields.Where(field => field.Value != null).Select(field => field.Value.Value).ToArray();
            // fields[0] exists whenever values is non-empty. For example, values 1.5 and 2.25 give
            // 3.75, formatted by the first field's data type; if every value is null the result is
            // an empty string.
            return values.Any() ? FieldViewModel.ToText(fields[0].DataType, values.Sum()) : string.Empty;
        }

        private static IEnumerable<GridColumnViewModel> GetColumns(IEnumerable<GridBandViewModel> bands)
        {
            // The walk is depth first: a band's own columns come first, then the columns of its
            // child bands in order.
            return bands.SelectMany(band => band.Columns.Concat(GetColumns(band.Bands)));
        }

        private void DoAddFlight()
        {
            // The controller builds the new flight against the same standard fields, so its field
            // indexes match the columns. It is appended at the end of the list and placed by its
            // group name.
            var flightModel = _certificateEditorController.AddNewFlight(Certificate, _standardFields);
            Flights.Add(CreateFlightViewModel(flightModel, FlightGroups.PRESENT_GROUP_NAME));
            OnUiPropertiesChanged();
        }

        private void LoadFlights(CertificateEditorModel model)
        {
            // A null list from the controller is treated as having no present flights.
            var presentFlights = model.PresentFlights ?? new List<FlightModel>();
            var presentEntities = presentFlights.Select(flight => flight.Flight).ToArray();
            // With present flights starting at 10:00 and 14:00, firstStart is 10:00 and goes to
            // GetPastFlights, while lastStart is 14:00 and goes to GetFutureFlights. Without
            // flights both bounds fall back to the certificate date, or to now when that date is
            // null.
            var firstStart = presentFlights.Any() ? presentFlights.Min(flight => flight.StartDateTime) : Certificate.Data ?? DateTime.Now;
            var lastStart = presentFlights.Any() ? presentFlights.Max(flight => flight.StartDateTime) : Certificate.Data ?? DateTime.Now;

            // The list is built in the order future, present, past and swapped in with one
            // ReplaceContents call, so the bound list changes once.
            var flights = new List<FlightViewModel>();
            flights.AddRange(_certificateEditorController.GetFutureFlights(Certificate, lastStart, _standardFields, presentEntities)
                .Select(flight => CreateFlightViewModel(flight, FlightGroups.FUTURE_GROUP_NAME)));
            flights.AddRange(presentFlights.Select(flight => CreateFlightViewModel(flight, FlightGroups.PRESENT_GROUP_NAME)));
            flights.AddRange(_certificateEditorController.GetPastFlights(Certificate, firstStart, _standardFields, presentEntities)
                .Select(flight => CreateFlightViewModel(flight, FlightGroups.PAST_GROUP_NAME)));
            Flights.ReplaceContents(flights);
        }

        private FlightViewModel CreateFlightViewModel(FlightModel flight, string groupName)
        {
            // Each flight gets this view model as owner, so it can call OnUiPropertiesChanged and
            // RemoveFlghtViewModel.
            return new FlightViewModel(this, flight, groupName, _uiApplicationService, _entityManager, _dataStructService, _entityCommandFactory, _uiEntityManager);
        }

        /// <summary>
        /// Bands and columns from the edit form of the standard certificate; without a form all
        /// fields go into one band. A column's FieldName is the index of its field among the
        /// flight's fields.
        /// </summary>
        private List<GridBandViewModel> CreateGridStructure()
        {
            // Reset so every build numbers its bands from 0.
            _currentBandVisibleIndex = 0;
            var form = Certificate.Tipovaya_spravka?.Forma_redaktirovaniya;
            // A missing standard certificate or a blank form gives one band. In that band each
            // field's list index is both its FieldName and its VisibleIndex, width is left to the
            // 100 default and row is 0.
            if (string.IsNullOrWhiteSpace(form))
            {
                var band = new GridBandViewModel
                {
                    Header = Certificate.Tipovaya_spravka?.ToString(),
                    VisibleIndex = _currentBandVisibleIndex++,
                    Visible = true,
                    AllowResizing = true,
                    Bands = new List<GridBandViewModel>(),
                    Columns = _standardFields.Select((field, index) => CreateColumnViewModel(field, index, field.Name, index, null, 0)).ToList()
                };
                return new List<GridBandViewModel> { band };
            }

            // Only the top bands are built here; CreateBandViewModel builds the child bands
            // recursively.
            var template = StandardCertificateListViewEditorStructure.Deserialize(form);
            return template.Bands.Select(b => CreateBandViewModel(b, template.Columns)).ToList();
        }

        private GridBandViewModel CreateBandViewModel(StandardCertificateListViewEditorStructure.StandardCertificateListViewBandStructure bandModel,
            IEnumerable<StandardCertificateListViewEditorStructure.StandardCertificateListViewColumnStructure> allColumnModels)
        {
            var bandViewModel = new GridBandViewModel
            {
                BandId = bandModel.Id,
                Header = bandModel.Caption,
                Width = bandModel.BandWidth,
                AllowResizing = true,
                VisibleIndex = _currentBandVisibleIndex++,
                Visible = true,
                Bands = bandModel.ChildBands.Select(b => CreateBandViewModel(b, allColumnModels)).ToList(),
                Columns = new List<GridColumnViewModel>()
            };

            // Columns are linked to their band by band id, so the full column list is scanned once
            // for each band.
            foreach (var columnModel in allColumnModels.Where(c => c.BandId == bandModel.Id))
            {
                // The column's field id is compared with each field's UID as text; a column whose
                // field is not among the standard fields is skipped.
                var fieldIndex = _standardFields.FindIndex(f => f.UID.ToString() == columnModel.PoleId);
                if (fieldIndex < 0)
                {
                    continue;
                }

                var field = _standardFields[fieldIndex];
                // Caption falls back to the field name, and a missing visible index or row index
                // becomes 0.
                bandViewModel.Columns.Add(CreateColumnViewModel(field, fieldIndex, columnModel.Caption ?? field.Name,
                    columnModel.VisibleIndex ?? 0, columnModel.ColumnWidth, columnModel.RowIndex ?? 0));
            }

            return bandViewModel;
        }

        private GridColumnViewModel CreateColumnViewModel(PoleTipovojSpravki field, int fieldIndex, string header, int visibleIndex, int? width, int rowIndex)
        {
            // The unit is reached through the field's counter reference and may be null; the data
            // type, negative-value flag and editor key then take their defaults.
            var unit = field.Spravochnik_schetchikov?.Edinica_izmereniya;
            // Fields not used for data entry may be hidden. Editing is allowed only for data-entry
            // fields outside View mode. The unit's data type name becomes the column's
            // edit-settings key, and FieldViewModel uses the same name to format values.
            return new GridColumnViewModel
            {
                FieldName = fieldIndex.ToString(),
                Header = header,
                Width = width ?? 100,
                VisibleIndex = visibleIndex,
                // A negative index marks a column that starts hidden.
                Visible = visibleIndex > -1,
                AllowToHide = !field.UsedInDataEditing,
                EditSettingsKey = unit?.Tip_dannih,
                AllowNegative = unit?.CanBeNegative ?? false,
                UnboundType = DevExpress.Data.UnboundColumnType.String,
                AllowEditing = field.UsedInDataEditing && EditorMode != CertificateEditorMode.View ? DefaultBoolean.True : DefaultBoolean.False,
                RowIndex = rowIndex
            };
        }

        /// <summary>
        /// Hides or shows the hideable columns of a band and its children; a band without visible
        /// columns or bands is hidden.
        /// </summary>
        private static void ChangeShowAllColumns(GridBandViewModel band, bool value)
        {
            // With value false, only hideable columns are hidden and data-entry columns keep their
            // visibility. With value true, every column is shown. A band holding one hideable and
            // one visible data-entry column therefore stays visible after hiding.
            var bandHasVisibleColumn = false;
            foreach (var column in band.Columns)
            {
                if (column.AllowToHide || value)
                {
                    column.Visible = value;
                }

                bandHasVisibleColumn |= column.Visible;
            }

            var bandHasVisibleBand = false;
            foreach (var childBand in band.Bands)
            {
                // Child bands are processed before their Visible is read, so a parent sees its
                // children's final state.
                ChangeShowAllColumns(childBand, value);
                bandHasVisibleBand |= childBand.Visible;
            }

            band.Visible = bandHasVisibleBand || bandHasVisibleColumn;
        }

        /// <summary>
        /// Backs up, or restores in backed-up order, the places of a band, its columns and bands.
        /// </summary>
        private static void HandleVisibleIndex(GridBandViewModel band, bool backup)
        {
            // Each band is backed up before its columns and child bands, and each is restored in
            // the same order.
            if (backup)
            {
                band.BackupVisibleIndex();
            }
            else
            {
                // On restore a band is made visible before its index is restored.
                band.Visible = true;
                band.RestoreVisibleIndex();
            }

            // Columns are visited in backed-up order, so restored indexes are applied in their
            // former sequence, and every column is made visible on restore.
            foreach (var column in band.Columns.OrderBy(c => c.VisibleIndexBackup))
            {
                if (backup)
                {
                    column.BackupVisibleIndex();
                }
                else
                {
                    column.Visible = true;
                    column.RestoreVisibleIndex();
                }
            }

            foreach (var childBand in band.Bands.OrderBy(b => b.VisibleIndexBackup))
            {
                HandleVisibleIndex(childBand, backup);
            }
        }
    }
}
