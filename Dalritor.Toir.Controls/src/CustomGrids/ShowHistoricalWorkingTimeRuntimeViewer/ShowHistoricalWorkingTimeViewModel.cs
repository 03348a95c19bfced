/*
 * Builds a date-filtered grid of per-flight counter readings for a historical working-time viewer.
 * The counters passed to the second constructor fix the column set. The calculated total values
 * are grouped by flight into dynamic rows once and kept in _allRows. Only rows whose flight date
 * falls within DateFrom..DateTo are copied into the bound FlightRows collection. Changing either
 * bound re-runs that filter, which removes rows now out of range and inserts newly matching ones
 * in date order. Column field names and row member names are built from the same counter-name
 * suffixes, so the two must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Toir.Controls.CustomGrids.ShowHistoricalWorkingTimeRuntimeViewer
{
    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    [SuppressMessage("ReSharper", "UnusedMemberInSuper.Global")]
    public class ShowHistoricalWorkingTimeViewModel : DalritorCommonGridViewModel, ICommandsControlViewModel
    {
        #region Fields
        private readonly IDataStructService _dataStructService;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        /// <summary>
        /// Holds every built row in flight start-date order; FlightRows holds the same row objects,
        /// and since ExpandoObject does not override Equals, FlightRows.Contains matches rows by
        /// reference.
        /// </summary>
        private readonly List<dynamic> _allRows;

        private DateTime? _dateFrom;
        private DateTime? _dateTo;
        #endregion

        #region ViewModels
        public string Title { get; set; }
        public ObservableCollection<ColumnViewModel> Columns { get; }
        public ObservableCollection<dynamic> FlightRows { get; }
        public ICounter[] Counters { get; }
        #endregion

        #region Range
        public DateTime? DateFrom
        {
            get { return _dateFrom; }
            set
            {
                // The rows are refiltered only when SetPropertyValue returns true for the new
                // bound.
                if (SetPropertyValue(ref _dateFrom, value, nameof(DateFrom)))
                {
                    UpdateRows();
                }
            }
        }
        
        public DateTime? DateTo
        {
            get { return _dateTo; }
            set
            {
                if (SetPropertyValue(ref _dateTo, value, nameof(DateTo)))
                {
                    UpdateRows();
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Sets up empty collections and the default range, which runs from one month before today
        /// with no upper bound; no columns or rows are built here.
        /// </summary>
        public ShowHistoricalWorkingTimeViewModel(IWpfContextMenuService contextMenuService, IDataStructService dataStructService, IEntityRepositoryFactory entityRepositoryFactory, Dalritor.Core.Security.ISecurityService securityService, Dalritor.Wpf.Controls.Controls.IUIApplicationService uiApplicationService, Dalritor.Core.Common.Interfaces.IConfigurationService configurationService) : base(contextMenuService, securityService, uiApplicationService, configurationService)
        {
            _dataStructService = dataStructService;
            _entityRepositoryFactory = entityRepositoryFactory;
            FlightRows = new ObservableCollection<dynamic>();
            _allRows = new List<dynamic>();
            Columns = new ObservableCollection<ColumnViewModel>();
            // The backing fields are assigned directly, so the property setters and their
            // UpdateRows call do not run during construction.
            _dateTo = null;
            _dateFrom = DateTime.Today.AddMonths(-1);
            Title = "Исторические данные о наработках НАЗВАНИЕ АиКИ";
        }

        public ShowHistoricalWorkingTimeViewModel(IEnumerable<ICounter> counters, IEnumerable<ICalculatedCounterTotalValue> totalValues, IWpfContextMenuService contextMenuService, IDataStructService dataStructService, IEntityRepositoryFactory entityRepositoryFactory, Dalritor.Core.Security.ISecurityService securityService, Dalritor.Wpf.Controls.Controls.IUIApplicationService uiApplicationService, Dalritor.Core.Common.Interfaces.IConfigurationService configurationService) : this(contextMenuService, dataStructService, entityRepositoryFactory, securityService, uiApplicationService, configurationService)
        {
            // The order below matters: Counters must be set before CreateColumns and CreateRows
            // read it, and _allRows must be filled before UpdateRows copies the in-range rows.
            if (counters == null)
            {
                throw new ArgumentNullException(nameof(counters));
            }

            if (totalValues == null)
            {
                throw new ArgumentNullException(nameof(totalValues));
            }

            Counters = counters.ToArray();
            
            CreateColumns();
            CreateRows(totalValues);
            UpdateRows(); 
        }
        #endregion
        
        #region Methods
        private void CreateColumns()
        {
            Columns.Clear();
            // The fixed first column binds to the FlightDate member that GetRow sets on each row.
            Columns.Add(new ColumnViewModel() { FieldName = "FlightDate", Title = "Дата рейса", IsFixed = true});
            // The first pass adds the total columns for each counter and the second pass adds all
            // remainder columns. For example, counter A with SNE and PPR plus counter B with SNE
            // gives FlightDate, ASne, APpr, BSne, ARemainderSne, ARemainderPpr, BRemainderSne.
            foreach (ICounter counter in Counters)
            {
                if (counter.CountSne)
                {
                    Columns.Add(new ColumnViewModel() {FieldName = $"{counter.Name}Sne", Title = $"{counter.Name} СНЭ"});
                }

                if (counter.CountPpr)
                {
                    Columns.Add(new ColumnViewModel() {FieldName = $"{counter.Name}Ppr", Title = $"{counter.Name} ППР"});
                }

                if (counter.CountGuarantee)
                {
                    Columns.Add(new ColumnViewModel()
                        {FieldName = $"{counter.Name}Guarantee", Title = $"{counter.Name} гарантийный"});
                } 
            }

            foreach (ICounter counter in Counters)
            {
                if (counter.CountSne)
                {
                    Columns.Add(new ColumnViewModel() { FieldName = $"{counter.Name}RemainderSne", Title = $"Остаток {counter.Name} СНЭ" });
                }

                if (counter.CountPpr)
                {
                    Columns.Add(new ColumnViewModel() { FieldName = $"{counter.Name}RemainderPpr", Title = $"Остаток {counter.Name} ППР" });
                } 
                
                if (counter.CountGuarantee)
                {
                    Columns.Add(new ColumnViewModel() { FieldName = $"{counter.Name}RemainderGuarantee", Title = $"Остаток {counter.Name} гарантийный" });
                }
            }
        }
        
        private void CreateRows(IEnumerable<ICalculatedCounterTotalValue> totalValues)
        {
            _allRows.Clear();

            // Values with no flight are dropped, and values whose Flight keys compare equal form
            // one row. OrderBy on StartDate is stable, which keeps _allRows sorted, as
            // InsertRowSorted relies on.
            IOrderedEnumerable<IGrouping<IFlight, ICalculatedCounterTotalValue>> allRows = totalValues.Where(totalValue => totalValue.Flight != null).GroupBy(totalValue => totalValue.Flight).OrderBy(group => group.Key.StartDate);
            _allRows.AddRange(allRows.Select(g => GetRow(g.Key, g)));
        }
        
        // ReSharper disable once SuggestBaseTypeForParameter
        private dynamic GetRow(IFlight flight, IEnumerable<ICalculatedCounterTotalValue> totalValues)
        {
            // An ExpandoObject lets the grid bind to member names built at runtime; casting it to
            // IDictionary sets members by computed key.
            dynamic row = new ExpandoObject();

            row.FlightDate = flight.StartDate;
            
            // Each enabled field first gets the placeholder "не задано", so every column has a
            // value even when the flight has no total value for that counter.
            foreach (ICounter counter in Counters)
            {
                if (counter.CountSne)
                {
                    ((IDictionary<string, object>) row)[$"{counter.Name}Sne"] = "не задано";
                    ((IDictionary<string, object>) row)[$"{counter.Name}RemainderSne"] = "не задано";
                }

                if (counter.CountPpr)
                {
                    ((IDictionary<string, object>) row)[$"{counter.Name}Ppr"] = "не задано";
                    ((IDictionary<string, object>) row)[$"{counter.Name}RemainderPpr"] = "не задано";
                }

                if (counter.CountGuarantee)
                {
                    ((IDictionary<string, object>) row)[$"{counter.Name}Guarantee"] = "не задано";
                    ((IDictionary<string, object>) row)[$"{counter.Name}RemainderGuarantee"] = "не задано";
                }
            }

            // Real values then overwrite the placeholders. A value with a null Counter is skipped,
            // and a null total or remainder keeps the placeholder. If two values in one flight
            // share a counter name, the later one wins.
            foreach (var totalValue in totalValues)
            {
                if (totalValue.Counter != null)
                {
                    if (totalValue.Counter.CountSne)
                    {
                        if (totalValue.TotalSne != null)
                        {
                            ((IDictionary<string, object>) row)[$"{totalValue.Counter.Name}Sne"] = totalValue.TotalSne.StringPresentation;
                        }
                    
                        if (totalValue.RemainderSne != null)
                        {
                            ((IDictionary<string, object>) row)[$"{totalValue.Counter.Name}RemainderSne"] = totalValue.RemainderSne.StringPresentation;
                        }
                    }
                
                    if (totalValue.Counter.CountPpr)
                    {
                        if (totalValue.TotalPpr != null)
                        {
                            ((IDictionary<string, object>) row)[$"{totalValue.Counter.Name}Ppr"] = totalValue.TotalPpr.StringPresentation;
                        }
                    
                        if (totalValue.RemainderPpr != null)
                        {
                            ((IDictionary<string, object>) row)[$"{totalValue.Counter.Name}RemainderPpr"] = totalValue.RemainderPpr.StringPresentation;
                        }
                    }
                
                    if (totalValue.Counter.CountGuarantee)
                    {
                        if (totalValue.TotalGuarantee != null)
                        {
                            ((IDictionary<string, object>) row)[$"{totalValue.Counter.Name}Guarantee"] = totalValue.TotalGuarantee.StringPresentation;
                        }
                    
                        if (totalValue.RemainderGuarantee != null)
                        {
                            ((IDictionary<string, object>) row)[$"{totalValue.Counter.Name}RemainderGuarantee"] = totalValue.RemainderGuarantee.StringPresentation;
                        }
                    }
                }
            } 
            
            return row;
        }
        
        private void UpdateRows()
        {
            // Drops the visible rows that the current bounds now exclude.
            FlightRows.RemoveWhere(row => !InRange(row)); 

            // Adds each in-range row that is not yet shown, keeping FlightRows in date order.
            // Contains is a linear scan, so the cost grows with the square of the row count.
            foreach (dynamic row in _allRows)
            {
                if (InRange(row) && !FlightRows.Contains(row))
                {
                    InsertRowSorted(FlightRows, row);
                }
            }
        }
        
        private void InsertRowSorted(ObservableCollection<dynamic> rows, dynamic row)
        {
            // Inserts before the first row with a strictly later FlightDate, so a row dated the
            // same as existing rows goes after them. For example, inserting date 2 into rows dated
            // 1 and 3 puts it at index 1; inserting date 4 falls through to Add.
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows[i].FlightDate > row.FlightDate)
                {
                    rows.Insert(i, row);
                    return;
                }
            }

            rows.Add(row);
        }
        
        private bool InRange(dynamic row)
        {
            // Only the date part of the flight is compared, so both bounds are inclusive by day.
            // For example, with DateTo at 5 March, a flight at 10:30 on 5 March gives date 5
            // March, which is not less than DateTo, so it is kept. The bounds themselves are used
            // as given, so a time part on DateFrom would exclude that day's flights. FlightDate
            // must hold a DateTime for the cast to succeed.
            DateTime date = ((DateTime) row.FlightDate).Date;
            if (DateFrom.HasValue)
            {
                if (DateFrom.Value > date)
                {
                    return false;
                }
            }
            if (DateTo.HasValue)
            {
                if (DateTo.Value < date)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
        
        #region IDalritorCommonGridPresenter impl
        /// <inheritdoc/>
        public override CurrentDataObject GetCurrentDataObject()
        {
            // Looks up the entity type by that name in the data model and wraps an empty entity
            // list of that type, so the current-data context carries the type but no records.
            EntityType historicalDataEntityType = _dataStructService.GetModel().GetEntityType("Dannie_istoricheskie");
            return new CurrentDataObject(new EntityListDataContext(_entityRepositoryFactory.GetListEntitiesRepositoryWithDefaultSettings(Enumerable.Empty<IEntity>(), historicalDataEntityType), null));
        }
        #endregion

        #region ICommandsControlViewModel impl
        /// <inheritdoc/>
        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            // Export is the only command exposed, keyed by the enum member's name.
            return new Dictionary<string, RelayCommand>
            {
                {CommandName.ExportList.ToString(), ExportListCommand}
            };
        }
        #endregion
    }
}
