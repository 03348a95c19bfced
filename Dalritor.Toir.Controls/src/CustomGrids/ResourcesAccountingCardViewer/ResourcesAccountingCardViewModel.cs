/*
 * Builds a banded grid of resource accounting rows for one object and filters it by time period.
 * DoRefresh asks the controller for rows and counters. It makes a fixed band with date, data
 * source and month columns, plus one band of five string columns per counter, and fills a private
 * unfiltered list whose cells are keyed by counter UID and a suffix. Setting SelectedTimePeriod
 * calls FilterItemsSource, which copies only rows inside that period's date range into
 * ItemsSource. StartGroupTotal and CalculateGroupTotal are a call pair sharing the _totalValues
 * state to build group totals per field, and the export and refresh commands are exposed by name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Toir.Controls.CertificateEditor;
using Dalritor.Toir.Entities.Controllers.ResourcesAccountingCard;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.ResourcesAccountingCard;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Toir.Controls.CustomGrids.ResourcesAccountingCardViewer
{
    /// <summary>
    ///     Вьюмодель карточки учета ресурсов.
    /// </summary>
    internal class ResourcesAccountingCardViewModel : DalritorCommonGridViewModel, ICommandsControlViewModel
    {
        /// <summary>
        /// Holds every row built by the last DoRefresh. ItemsSource is rebuilt from this list on
        /// each filter, so rows added only to ItemsSource are lost on the next period change.
        /// </summary>
        private readonly ObservableCollection<ResourcesAccountingCardRowViewModel> _unfilteredItemsSource;
        private readonly IResourcesAccountingCardController _resourcesAccountingCardController;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        /// <summary>
        /// Object whose card is shown. It is passed unchanged to the controller calls and may be
        /// null, in which case the title carries no object name.
        /// </summary>
        private readonly BaseRealToirObject _realAiki;
        /// <summary>
        /// Id of the band holding the date, data source and month columns. Counter bands use the
        /// counter UID string as their id instead.
        /// </summary>
        public const string FIXED_BAND_ID = "FixedBand";
        /// <summary>
        /// Running group totals keyed by column field name. Item1 is the summed or latest value,
        /// and Item2 is the date of the row that supplied a total or remainder. Item2 is null for
        /// summed increments.
        /// </summary>
        private readonly Dictionary<string, Tuple<IValue, DateTime?>> _totalValues;
        /// <summary>
        /// Stored as object and cast back to TimePeriodTypeEnum in the getter.
        /// </summary>
        private object _selectedTimePeriod;

        /// <summary>
        ///     Интерфейс взаимодействия с пользователем.
        /// </summary>
        public IUIApplicationService UiApplicationService { get; }

        /// <summary>
        ///     Конструктор.
        /// </summary>
        public ResourcesAccountingCardViewModel(IUIApplicationService uiApplicationService, IResourcesAccountingCardController resourcesAccountingCardController,
            IWpfContextMenuService contextMenuService, IEntityRepositoryFactory entityRepositoryFactory, ISecurityService securityService,
            IConfigurationService configurationService)
            : base(contextMenuService, securityService, uiApplicationService, configurationService)
        {
            _resourcesAccountingCardController = resourcesAccountingCardController;
            _entityRepositoryFactory = entityRepositoryFactory;
            UiApplicationService = uiApplicationService;
            _unfilteredItemsSource = new ObservableCollection<ResourcesAccountingCardRowViewModel>();
            ItemsSource = new ObservableCollection<ResourcesAccountingCardRowViewModel>();
            Columns = new ObservableCollection<GridColumnViewModel>();
            Bands = new ObservableCollection<GridBandViewModel>();
            _totalValues = new Dictionary<string, Tuple<IValue, DateTime?>>();
            _selectedTimePeriod = TimePeriodTypeEnum.All;
            Title = "Карточка учёта ресурсов.";
        }

        /// <summary>
        ///     Конструктор.
        /// </summary>
        public ResourcesAccountingCardViewModel(Expression filter, BaseRealToirObject aiki, IUIApplicationService uiApplicationService, IResourcesAccountingCardController resourcesAccountingCardController, IWpfContextMenuService contextMenuService,
            IEntityRepositoryFactory entityRepositoryFactory, ISecurityService securityService, IConfigurationService configurationService)
            : this(uiApplicationService, resourcesAccountingCardController, contextMenuService, entityRepositoryFactory, securityService, configurationService)
        {
            _realAiki = aiki;
            Title = _realAiki == null ? "Карточка учёта ресурсов." : $"Карточка учёта ресурсов для {_realAiki}";
            // This overload loads data at once, while the first constructor leaves the grid empty
            // until DoRefresh is called.
            DoRefresh();
        }
        public ObservableCollection<ResourcesAccountingCardRowViewModel> ItemsSource { get; }
        public ObservableCollection<GridColumnViewModel> Columns { get; }
        public ObservableCollection<GridBandViewModel> Bands { get; }
        public TimePeriodTypeEnum SelectedTimePeriod
        {
            get { return (TimePeriodTypeEnum) _selectedTimePeriod; }
            set
            {
                SetPropertyValue(ref _selectedTimePeriod, value, nameof(SelectedTimePeriod));
                // Refiltering runs on every assignment, including one with the current value,
                // because it sits outside SetPropertyValue.
                FilterItemsSource();
            }
        }
        public string Title { get; set; }
        public RelayCommand RefreshCommand { get; set; }

        /// <summary>
        /// Rebuilds bands, columns and the unfiltered rows from scratch. ItemsSource is not cleared
        /// here; it is replaced when the period loop at the end sets SelectedTimePeriod.
        /// </summary>
        public void DoRefresh()
        {
            Bands.Clear();
            Columns.Clear();
            _unfilteredItemsSource.Clear();
            Bands.Add(new GridBandViewModel{Header = string.Empty, Id = FIXED_BAND_ID});
            Columns.Add(new GridColumnViewModel{Header = "Дата", FieldName = "Date", UnboundType = DevExpress.Data.UnboundColumnType.Bound, AllowEditing = DevExpress.Utils.DefaultBoolean.False, Visible = true, IsFixed = true, BandId = FIXED_BAND_ID});
            Columns.Add(new GridColumnViewModel{Header = "Источник данных", FieldName = "DataSource", UnboundType = DevExpress.Data.UnboundColumnType.Bound, AllowEditing = DevExpress.Utils.DefaultBoolean.False, Visible = true, IsFixed = true, BandId = FIXED_BAND_ID});
            Columns.Add(new GridColumnViewModel{Header = "Месяц", FieldName = "MonthAndYear", UnboundType = DevExpress.Data.UnboundColumnType.Bound, AllowEditing = DevExpress.Utils.DefaultBoolean.False, Visible = true, BandId = FIXED_BAND_ID});
            var rows = _resourcesAccountingCardController.GetResourcesAccountingCardData(_realAiki, null, null);
            // Counters are ordered by Spravochnik_schetchikov.Poryadok, so their bands appear left
            // to right in that order.
            var counters = _resourcesAccountingCardController.GetCounters(_realAiki).OrderBy(c => c.Spravochnik_schetchikov.Poryadok);
            foreach (var counter in counters)
            {
                // The UID string is both the band id and the prefix of each column field name. For
                // example, UID "abc" gives "abc_incr", "abc_totalPpr", "abc_totalSne",
                // "abc_remainderMrr" and "abc_remainderNr", and the row cells below use the same
                // keys so the grid can match them.
                var id = counter.UID.ToString();
                Bands.Add(new GridBandViewModel { Header = counter.Name, Id = id });
                Columns.Add(new GridColumnViewModel { Header = "Наработка", FieldName = id + "_incr", UnboundType = DevExpress.Data.UnboundColumnType.String, AllowEditing = DevExpress.Utils.DefaultBoolean.False, Visible = true, IsFixed = false, BandId = id });
                Columns.Add(new GridColumnViewModel { Header = "ППР", FieldName = id + "_totalPpr", UnboundType = DevExpress.Data.UnboundColumnType.String, AllowEditing = DevExpress.Utils.DefaultBoolean.False, Visible = true, IsFixed = false, BandId = id });
                Columns.Add(new GridColumnViewModel { Header = "СНЭ", FieldName = id + "_totalSne", UnboundType = DevExpress.Data.UnboundColumnType.String, AllowEditing = DevExpress.Utils.DefaultBoolean.False, Visible = true, IsFixed = false, BandId = id });
                Columns.Add(new GridColumnViewModel { Header = "Остатки МРР", FieldName = id + "_remainderMrr", UnboundType = DevExpress.Data.UnboundColumnType.String, AllowEditing = DevExpress.Utils.DefaultBoolean.False, Visible = true, IsFixed = false, BandId = id });
                Columns.Add(new GridColumnViewModel { Header = "Остатки НР", FieldName = id + "_remainderNr", UnboundType = DevExpress.Data.UnboundColumnType.String, AllowEditing = DevExpress.Utils.DefaultBoolean.False, Visible = true, IsFixed = false, BandId = id });
            }

            foreach (var row in rows)
            {
                var item = new ResourcesAccountingCardRowViewModel
                {
                    Date = row.Date,
                    MonthAndYear = $"{CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(row.Date.Month)} {row.Date.Year}",
                    DataSource = _resourcesAccountingCardController.GetDataSourceString(row.DataSource)
                };
                // A counter missing from a row's values leaves that row's five cells for it empty.
                // The CellType set for each cell decides how CalculateGroupTotal combines it:
                // increments are summed, totals and remainders take the latest value.
                foreach (var cell in row.Values)
                {
                    var id = cell.Counter.UID.ToString();
                    // A null value shows as an empty string while Value stays null.
                    item.Values.Add(id + "_incr", new ResourceAccountingCardCellViewModel { DisplayValue = cell.Increment != null ? cell.Increment.StringPresentation : "", Value = cell.Increment, CellType = ResourceAccountingCardCellType.Increment });
                    item.Values.Add(id + "_totalPpr", new ResourceAccountingCardCellViewModel { DisplayValue = cell.TotalPpr != null ? cell.TotalPpr.StringPresentation : "", Value = cell.TotalPpr, CellType = ResourceAccountingCardCellType.Total });
                    item.Values.Add(id + "_totalSne", new ResourceAccountingCardCellViewModel { DisplayValue = cell.TotalSne != null ? cell.TotalSne.StringPresentation : "", Value = cell.TotalSne, CellType = ResourceAccountingCardCellType.Total });
                    item.Values.Add(id + "_remainderMrr", new ResourceAccountingCardCellViewModel { DisplayValue = cell.RemainderMrr != null ? cell.RemainderMrr.StringPresentation : "", Value = cell.RemainderMrr, CellType = ResourceAccountingCardCellType.Remainder });
                    item.Values.Add(id + "_remainderNr", new ResourceAccountingCardCellViewModel { DisplayValue = cell.RemainderNr != null ? cell.RemainderNr.StringPresentation : "", Value = cell.RemainderNr, CellType = ResourceAccountingCardCellType.Remainder });
                }
                _unfilteredItemsSource.Add(item);
            }
            // Periods are tried from widest to narrowest. The first one whose filtered rows
            // contain a from-certificate row is kept. If none has one, the loop ends on Month.
            var periodFilters = new[]
            {
                TimePeriodTypeEnum.Year,
                TimePeriodTypeEnum.Quarter,
                TimePeriodTypeEnum.Month
            };
            // Rows store the controller's display string, not the enum, so the from-certificate
            // check compares against the same string made from FromCertificate.
            var fromCertificateString = _resourcesAccountingCardController.GetDataSourceString(ResourcesAccountingCardRowDataSourceEnum.FromCertificate);
            foreach (var per in periodFilters)
            {
                // Each assignment runs the setter, which refilters ItemsSource before the check
                // below.
                SelectedTimePeriod = per;
                if (ItemsSource.Any(item => item.DataSource == fromCertificateString))
                {
                    break;
                }
            }
        }

        private void FilterItemsSource()
        {
            // Either bound may come back null, and a null bound leaves that side of the range
            // open.
            TimePeriodTypes.GetPeriodDates(SelectedTimePeriod, out var startDate, out var endDate);
            DateTime? roundedStartDate = null;
            if (startDate.HasValue)
            {
                var value = startDate.Value;
                // Moves the start to the first day of its month and keeps the time of day. For
                // example, a start of 15 May 10:00 becomes 1 May 10:00, so earlier rows from that
                // month are still shown.
                roundedStartDate = new DateTime(value.Year, value.Month, 1, value.Hour, value.Minute, value.Second);
            }
            ItemsSource.Clear();
            // Both bounds are inclusive.
            foreach (var row in _unfilteredItemsSource.Where(rwm => (roundedStartDate == null || rwm.Date >= roundedStartDate) && (endDate == null || rwm.Date <= endDate)))
            {
                ItemsSource.Add(row);
            }
        }

        /// <summary>
        /// Call this before each new group's run of CalculateGroupTotal calls; otherwise values
        /// carry over from the previous group.
        /// </summary>
        public void StartGroupTotal()
        {
            _totalValues.Clear();
        }

        /// <summary>
        /// Folds one row's cell for fieldName into the stored total and returns the updated total's
        /// text. Increment cells are combined with the stored value through ValueHelper.Add, and
        /// their date is dropped. A Total or Remainder cell replaces the stored value only if its
        /// row date is later than the stored date, with DateTime.MinValue used when nothing is
        /// stored. So rows dated 1 March then 1 February keep the March value, and on equal dates
        /// the first row wins. A row without the field leaves the stored value unchanged, and any
        /// other cell type throws ArgumentOutOfRangeException.
        /// </summary>
        public string CalculateGroupTotal(ResourcesAccountingCardRowViewModel rowViewModel, string fieldName)
        {
            var currentValue = _totalValues.MaybeGet(fieldName);
            var newValue = rowViewModel.Values.MaybeGet(fieldName);
            var newValueTuple =
                newValue == null
                    ? currentValue
                    : newValue.CellType == ResourceAccountingCardCellType.Increment
                        ? new Tuple<IValue, DateTime?>(ValueHelper.Add(newValue.Value, currentValue?.Item1), null)
                        : newValue.CellType == ResourceAccountingCardCellType.Total || newValue.CellType == ResourceAccountingCardCellType.Remainder
                            ? (currentValue == null ? DateTime.MinValue : currentValue.Item2) < rowViewModel.Date
                                ? new Tuple<IValue, DateTime?>(newValue.Value, rowViewModel.Date)
                                : currentValue
                            : throw new ArgumentOutOfRangeException();
            // The result is stored even when unchanged, so the next row in the group compares
            // against it.
            _totalValues[fieldName] = newValueTuple;
            // Returns null while no row in the group has supplied a value for this field.
            return newValueTuple?.Item1?.StringPresentation;
        }

        /// <summary>
        /// Wraps an empty entity list built with the controller's historical data type, so features
        /// of the base grid that use the current data object see no entities.
        /// </summary>
        public override CurrentDataObject GetCurrentDataObject()
        {
            var historicalDataType = _resourcesAccountingCardController.HystoricalDataType;
            var repositorySettings = _entityRepositoryFactory.GetListEntitiesRepositoryWithDefaultSettings<IEntity>(Enumerable.Empty<IEntity>(), historicalDataType);
            return new CurrentDataObject(new EntityListDataContext(repositorySettings, null));
        }

        /// <summary>
        /// Keys are the ToString forms of the command names. ExportListCommand comes from the base
        /// class, and RefreshCommand is whatever has been assigned to the property.
        /// </summary>
        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            return new Dictionary<string, RelayCommand>
            {
                { CommandName.ExportList.ToString(), ExportListCommand },
                { CommandName.Refresh.ToString(), RefreshCommand }
            };
        }
    }
}
