/*
 * Manages accounting period entities (OtchetnijPeriod) and the Spisanie97Scheta records built for
 * them. A period's stage is stored in Stadiya as the description text of an AccountingPeriodStages
 * value, and every lookup filters on that same text. Periods can be opened, closed, listed, or
 * extended with the next period of the same Tip. InsertChargeOff97AccountReportData calls
 * GetFinanceOperationsData twice: first for finance operations flagged for a one-off write-off,
 * then for the rest. It pairs each operation with its latest balance record and builds new
 * records, from the whole remaining balance or from counter discharge taken from a historical data
 * manager. Every record is saved in one SaveEntities call at the end. The class keeps no mutable
 * state of its own; it relies only on the injected services.
 */
namespace Dalritor.Toir.Entities.Controllers.Financials
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Algorithms.Plan;
    using Common;
    using Core.Common;
    using Core.DataStruct;
    using Core.DataStruct.EntityFilter;
    using Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
    using Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
    using Core.DataStruct.EntityFilter.Expressions.ListExpressions;
    using Core.DataStruct.Services;
    using Core.Logging;
    using Core.Security;
    using Entities.Financials;
    using Interfaces.Entity;
    using Interfaces.Helpers;
    using NLog;
    using ToirObjectStructure;

    /// <summary>
    /// Stateless implementation of IFinancialsController; every call reads from or writes through
    /// the injected entity manager and data model.
    /// </summary>
    public class FinancialsController2 : IFinancialsController
    {
        #region Fields

        private readonly ISecurityService _securityService;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly ILogger _logger;

        #endregion

        #region Constructors

        public FinancialsController2(
            ISecurityService securityService,
            IEntityManager entityManager,
            IDataStructService dataStructService,
            ITypedLogger<FinancialsController2> logger
            )
        {
            _securityService = securityService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            // Keeps the underlying NLog logger from the typed wrapper; the insert and delete
            // methods use it to log exceptions they turn into a false result.
            _logger = logger.Instance;
        }

        #endregion

        #region IFinancialsController Members

        public void ClosePeriod(OtchetnijPeriod period)
        {
            // The stage is written as its description text, so changing how stages are described
            // would also change what GetPeriods and GetCurrentAccountingPeriod match.
            period.Stadiya = AccountingPeriodStagesData.GetDescription(AccountingPeriodStages.Closed);
            _entityManager.SaveEntity(period, true);
        }

        public void OpenPeriod(OtchetnijPeriod period)
        {
            period.Stadiya = AccountingPeriodStagesData.GetDescription(AccountingPeriodStages.Open);
            _entityManager.SaveEntity(period, true);
        }

        /// <summary>
        /// A null periodType matches open periods of any Tip. Because GetPeriods orders by
        /// Data_nachala descending, the open period that starts latest wins. With open periods
        /// starting in January and February, February's is returned; with none open, the result is
        /// null.
        /// </summary>
        public OtchetnijPeriod GetCurrentAccountingPeriod(TimePeriodTypeEnum? periodType)
        {
            var filter = Expression.Equal(
                Expression.EntityProperty("Stadiya"),
                AccountingPeriodStagesData.GetDescription(AccountingPeriodStages.Open)
                );

            if (periodType != null)
            {
                var periodTypeDesc = TimePeriodTypes.GetPeriodDescription(periodType.Value);
                filter &= Expression.Equal(
                    Expression.EntityProperty("Tip"),
                    periodTypeDesc);
            }

            return GetPeriods(filter).FirstOrDefault();
        }

        /// <summary>
        /// Always reloads from the database with all properties, sorted by Data_nachala descending
        /// and then Tip descending. Callers taking FirstOrDefault therefore get the newest match.
        /// </summary>
        private IEnumerable<OtchetnijPeriod> GetPeriods(Expression filter)
        {
            var options = new RetrieveOptions<OtchetnijPeriod>(_dataStructService.GetModel())
            {
                Filter = filter,
                RefreshFromDb = true,
                LoadAllProperties = true,
                OrderBy = new[]
                {
                    new OrderByProperty(
                        EntityTypeExtension.GetProperty(
                            _dataStructService.GetModel().GetEntityType("Otchetnij_period"),
                            "Data_nachala"),
                        SortDirection.Descending),
                    new OrderByProperty(
                        EntityTypeExtension.GetProperty(
                            _dataStructService.GetModel().GetEntityType("Otchetnij_period"),
                            "Tip"),
                        SortDirection.Descending)
                        }
            };

            return _entityManager.GetEntities(options);
        }

        /// <summary>
        /// Loads only UID (with its display name) of each record linked to the period, including
        /// child types. This is just enough to delete them in DeleteChargeOff97AccountReportData.
        /// </summary>
        private IEnumerable<Spisanie97Scheta> GetChargeOff97AccountEntities(OtchetnijPeriod period)
        {
            var filter = Expression.Equal(
                Expression.EntityProperty("Otchetnij_period"),
                period);

            var options = new RetrieveOptions<Spisanie97Scheta>(_dataStructService.GetModel())
            {
                Filter = filter,
                RefreshFromDb = true,
                LoadAllProperties = false,
                LoadAllChildTypes = true
            };

            options.AddPropertyToLoad("UID", loadDisplayName: true);

            return _entityManager.GetEntities(options);
        }

        public IEnumerable<OtchetnijPeriod> GetPeriods(AccountingPeriodStages stage)
        {
            string serverExpr;

            // Only Open and Closed are mapped to a stored description; any other enum value throws
            // ArgumentOutOfRangeException before any query runs.
            switch (stage)
            {
                case AccountingPeriodStages.Open:
                    serverExpr = AccountingPeriodStagesData.GetDescription(AccountingPeriodStages.Open);
                    break;
                case AccountingPeriodStages.Closed:
                    serverExpr = AccountingPeriodStagesData.GetDescription(AccountingPeriodStages.Closed);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stage));
            }

            var filter = Expression.Equal(
                Expression.EntityProperty("Stadiya"),
                serverExpr);

            return GetPeriods(filter);
        }

        /// <summary>
        /// Returns true with a newly saved open period, or false with an existing one when the next
        /// period is already present. It throws InvalidOperationException when no next start date
        /// can be computed for the period.
        /// </summary>
        public bool GenerateNextPeriod(OtchetnijPeriod period, out OtchetnijPeriod result)
        {
            DateTime? nextStartPeriodDate;
            DateTime? nextEndPeriodDate;
            // The next dates are computed from StartDate and PeriodType, while the duplicate check
            // and the new entity use the stored Tip value.
            TimePeriodTypes.GetNextPeriodDates(period.StartDate, period.PeriodType.Value, out nextStartPeriodDate,
                out nextEndPeriodDate);

            if (!nextStartPeriodDate.HasValue)
            {
                throw new InvalidOperationException(
                    $"Не найдена дата начала следующего отчетного периода {period}");
            }

            // Matching on start date and Tip makes repeated calls return the same existing period
            // instead of creating a second one.
            var filter = Expression.Equal(
                Expression.EntityProperty("Data_nachala"),
                nextStartPeriodDate.Value);
            filter &= Expression.Equal(
                Expression.EntityProperty("Tip"),
                period.Tip);
            var nextPeriod = GetPeriods(filter).FirstOrDefault();

            if (nextPeriod != null)
            {
                result = nextPeriod;
                return false;
            }

            nextPeriod = _entityManager.CreateEntity<OtchetnijPeriod>();
            nextPeriod.Data_nachala = nextStartPeriodDate.Value;
            nextPeriod.Data_okonchaniya = nextEndPeriodDate;
            nextPeriod.Tip = period.Tip;
            // A generated period always starts in the Open stage, whatever the stage of the period
            // it was derived from.
            nextPeriod.Stadiya = AccountingPeriodStagesData.GetDescription(AccountingPeriodStages.Open);

            _entityManager.SaveEntity(nextPeriod, false);

            result = nextPeriod;

            return true;
        }

        /// <summary>
        /// Returns only the operations whose Edinovremennoe_spisanie_summi equals withChargeOffOnce
        /// and that have at least one qualifying Ostatki record. chargeOffObjects maps each such
        /// operation to the one balance record the later calculations start from.
        /// </summary>
        private IEnumerable<FinansovayaOperaciya> GetFinanceOperationsData(OtchetnijPeriod period,
            bool withChargeOffOnce, out Dictionary<FinansovayaOperaciya, Ostatki> chargeOffObjects)
        {
            var finanseOperationEntityType = _dataStructService.GetModel().GetEntityType("Finansovaya_operaciya");
            var ostatkiEntityType = _dataStructService.GetModel().GetEntityType("Ostatki");
            var toirObjectEntityType = _dataStructService.GetModel().GetEntityType("Bazovij_objekt_TOiR");

            var filter = Expression.Equal(
                Expression.EntityProperty("Edinovremennoe_spisanie_summi"),
                withChargeOffOnce);

            var finanseOpOptions = new RetrieveOptions(finanseOperationEntityType)
            {
                Filter = filter,
                LoadArrayProperties = false
            };

            // Builds, per operation, the UID of the first Ostatki-family record ordered by period
            // start descending and Prioritet ascending. Only records whose period ends before this
            // period's end are considered. The type list constant lets Spisanie_97_scheta records
            // count as previous balances too.
            var ostatkiCatalogExpr = new ListFirstFunction(
                new CreateByTypeListFunction(
                    new AggregateTypeArgumentExpression("Ostatki"),
                    Expression.Less(
                        Expression.EntityProperty("Otchetnij_period.Data_okonchaniya"),
                        period.Data_okonchaniya ?? DateTime.MaxValue) &
                    Expression.Equal(
                        Expression.EntityProperty("Finansovaya_operaciya"),
                        new ArrayContainerPropertyExpression(
                            "UID",
                            2)),
                    Expression.Constant(
                        "Otchetnij_period.Data_nachala-Убыв;Prioritet-Возр"),
                    Expression.Constant("Ostatki;Spisanie_97_scheta")),
                Expression.EntityProperty(
                    "UID"
                    )
                );


            // Balances with no remaining funds are dropped, so an operation whose funds are
            // already fully written off produces no record.
            var ostatkiFilter = Expression.Less(
                Expression.EntityProperty("Otchetnij_period.Data_okonchaniya"),
                period.Data_okonchaniya ?? DateTime.MaxValue);

            ostatkiFilter &= Expression.More(
                Expression.EntityProperty("Ostatok_sredstv_na_konec_perioda"),
                0m);

            // Only the discharge path needs remaining resource above zero, since that path divides
            // funds by the remaining resource; the one-off path ignores resource.
            if (!withChargeOffOnce)
            {
                ostatkiFilter &= Expression.More(
                    Expression.EntityProperty("Ostatok_resursa_na_konec_perioda"),
                    0m);
            }

            // Keeping only the row whose UID equals the computed first UID leaves at most the
            // latest qualifying balance per operation.
            ostatkiFilter &= Expression.Equal(
                ostatkiCatalogExpr,
                Expression.EntityProperty("UID")
                );

            var ostatkiCatalogOptions = finanseOpOptions
                .AddCatalogToLoad(
                    new RetrieveProperty("Finansovaya_operaciya", ostatkiEntityType, finanseOpOptions)
                    {
                        Filter = ostatkiFilter,
                        LoadAllChildTypes = true,
                        LoadArrayProperties = false,
                        LoadAllProperties = true
                    },
                    _securityService
                );


            // The catalog is sorted by period end descending and Prioritet ascending, so the
            // FirstOrDefault below picks the latest balance, preferring the lower Prioritet on
            // ties.
            ostatkiCatalogOptions.OrderBy = new[]
            {
                new OrderByProperty(
                    new CombinedEntityPropertyInfo(ostatkiEntityType, "Otchetnij_period.Data_okonchaniya"),
                    SortDirection.Descending),
                new OrderByProperty(
                    new CombinedEntityPropertyInfo(ostatkiEntityType, "Prioritet"),
                    SortDirection.Ascending)
            };

            // _Izdelie is loaded with its display name plus four properties of
            // Bazovij_objekt_TOiR. The discharge path hands it to the historical data manager as
            // an IDetail.
            var izdelieOptions = finanseOpOptions.AddPropertyToLoad("_Izdelie", loadDisplayName: true);
            izdelieOptions.LoadAllProperties = false;
            izdelieOptions.AddPropertyToLoad(
                new CombinedEntityPropertyInfo(toirObjectEntityType, "Mesto_hraneniya"), true);
            izdelieOptions.AddPropertyToLoad(
                new CombinedEntityPropertyInfo(toirObjectEntityType, "Tipovoj_objekt_remonta"), true);
            izdelieOptions.AddPropertyToLoad(
                new CombinedEntityPropertyInfo(toirObjectEntityType, "Kolichestvo_provedennih_KR"), true);
            izdelieOptions.AddPropertyToLoad(
                new CombinedEntityPropertyInfo(toirObjectEntityType, "Zavodskoj_nomer"), true);
            izdelieOptions.LoadArrayProperties = false;

            var collection = _entityManager.GetEntitiesEx(finanseOpOptions);

            // Operations with an empty balance catalog are excluded here. That is why the keys
            // returned can be indexed safely in chargeOffObjects by the caller.
            chargeOffObjects = collection.Entities.Where(
                pair => pair.Catalogs[ostatkiCatalogOptions].Any()).ToDictionary(
                    pair => pair.Entity as FinansovayaOperaciya,
                    pair => pair.Catalogs[ostatkiCatalogOptions].Select(item => item.Entity).FirstOrDefault() as
                        Ostatki);

            return chargeOffObjects.Keys;
        }

        public bool InsertChargeOff97AccountReportData(OtchetnijPeriod period, out int insertedRowCount,
            out IEnumerable<FinansovayaOperaciya> invalidFinanceOperations)
        {
            // A null period throws before the try block, so it surfaces as an exception rather
            // than as a false result.
            if (period == null)
            {
                throw new ArgumentNullException(nameof(period),
                    "Не задан отчетный период для формирования данных отчета Списание 97 счета");
            }

            insertedRowCount = 0;
            var invalidFinanceOperationsList = new List<FinansovayaOperaciya>();
            invalidFinanceOperations = invalidFinanceOperationsList;
            var saveEntitiesList = new List<IEntity>();

            try
            {
                Dictionary<FinansovayaOperaciya, Ostatki> chargeOffObjects;
                var financeOperations = GetFinanceOperationsData(period, true, out chargeOffObjects).ToArray();

                //single charge off
                foreach (var finanOp in financeOperations)
                {
                    // One-off records write off the whole remaining balance and leave funds and
                    // resource at zero. A balance of 1200 gives Spisanie_za_period 1200,
                    // Summa_spisaniya_za_period 1200 and Ostatok_sredstv_na_konec_perioda 0.
                    var ostatki = chargeOffObjects[finanOp];

                    var charge = _entityManager.CreateEntity<Spisanie97Scheta>();
                    charge.Vid_schetchika = ostatki.Vid_schetchika;
                    charge.Finansovaya_operaciya = finanOp;
                    charge.Otchetnij_period = period;
                    charge.Resurs_na_konec_perioda = null;
                    charge.Narabotka_na_konec_perioda = null;
                    charge.Ostatok_sredstv_na_konec_perioda = 0;
                    charge.Ostatok_resursa_na_konec_perioda = 0;
                    charge.Prichina_vozniknoveniya = "Единовременное списание суммы";
                    charge.Prioritet = 2;
                    charge.Korrektirovka_narabotki = null;
                    charge.Korrektirovka_spisaniya = null;
                    charge.Narabotka_na_nachalo_perioda = null;
                    charge.Narabotka_za_period = null;
                    charge.Spisanie_za_period = ostatki.Ostatok_sredstv_na_konec_perioda;
                    charge.Summa_spisaniya_za_period = charge.Spisanie_za_period;

                    saveEntitiesList.Add(charge);
                }


                //discharge
                financeOperations = GetFinanceOperationsData(period, false, out chargeOffObjects).ToArray();
                // Distinct details are gathered so that one historical data manager covers every
                // product of the operations in this batch.
                var details =
                    financeOperations.Select(fin => fin._Izdelie)
                        .Distinct()
                        .Cast<IDetail>()
                        .ToArray();

                //если у финансовых операций есть детали то запускаем рассчет
                if (details.Any())
                {
                    // The manager is cut off at the end of the period being filled, so discharge
                    // after that date is not counted.
                    var historicalDataManager = GetHistoricalDataManager(details, period.EndDate);

                    foreach (var financeOp in financeOperations)
                    {
                        var previousPeriodOstatok = chargeOffObjects[financeOp];
                        var prevPeriod = previousPeriodOstatok.Otchetnij_period;

                        var detail = financeOp._Izdelie;

                        // Operations without a product, or whose product has no counter of the
                        // balance's Vid_schetchika, get no record.
                        if (detail == null) continue;

                        var counter =
                            historicalDataManager.GetCounter(
                                detail,
                                candidate => candidate == previousPeriodOstatok.Vid_schetchika);

                        if (counter == null)
                            continue;

                        var currPeriodDischargeValue = GetDischargeValueForPeriod(
                            period,
                            counter,
                            detail,
                            historicalDataManager);

                        // Discharge for the previous balance's period is recomputed from current
                        // history, so later-entered data can be compared with what was recorded
                        // then.
                        var prevPeriodDischargeValue = GetDischargeValueForPeriod(
                            prevPeriod,
                            counter,
                            detail,
                            historicalDataManager);

                        var charge = _entityManager.CreateEntity<Spisanie97Scheta>();
                        charge.Vid_schetchika = previousPeriodOstatok.Vid_schetchika;
                        charge.Finansovaya_operaciya = financeOp;
                        charge.Otchetnij_period = period;
                        charge.Resurs_na_konec_perioda = previousPeriodOstatok.Resurs_na_konec_perioda;
                        charge.Prichina_vozniknoveniya = "Списание по наработке";
                        charge.Prioritet = 2;

                        // Prioritet 1 marks a balance that has no earlier write-off record, so no
                        // correction applies. Any other priority must be a Spisanie97Scheta, or
                        // the method throws. Its correction is recomputed previous discharge minus
                        // the Narabotka_za_period it stored: 120 now against 100 recorded gives
                        // 20.
                        if (previousPeriodOstatok.Prioritet == 1)
                        {
                            charge.Korrektirovka_narabotki = null;
                        }
                        else
                        {
                            var spisanie97 = previousPeriodOstatok as Spisanie97Scheta;
                            if (spisanie97 == null)
                            {
                                throw new Exception(
                                    $"Наследник типа \"{_dataStructService.GetModel().GetEntityType("Ostatki")}\" с приоритетом {previousPeriodOstatok.Prioritet} не удалось привести к типу \"{_dataStructService.GetModel().GetEntityType("Spisanie_97_scheta")}\"");
                            }

                            charge.Korrektirovka_narabotki =
                                prevPeriodDischargeValue.Subtract(spisanie97.NarabotkaZaPeriodValue).ValueToDecimal();
                        }

                        // The discharge for this period is capped at the resource left after
                        // correction. With 500 remaining and correction 20, 480 is available, so a
                        // computed discharge of 600 is recorded as 480.
                        var realPeriodDischarge =
                            previousPeriodOstatok.OstatokResursaNaKonecPeriodaValue.Subtract(
                                charge.KorrektirovkaNarabotkiValue);

                        charge.Narabotka_za_period = currPeriodDischargeValue.Compare(realPeriodDischarge) <= 0
                            ? currPeriodDischargeValue.ValueToDecimal()
                            : realPeriodDischarge.ValueToDecimal();

                        // Remaining resource is previous remaining minus correction minus period
                        // discharge; continuing the example, 500 - 20 - 480 = 0.
                        charge.Ostatok_resursa_na_konec_perioda =
                            previousPeriodOstatok.OstatokResursaNaKonecPeriodaValue
                                .Subtract(charge.KorrektirovkaNarabotkiValue)
                                .Subtract(charge.NarabotkaZaPeriodValue).ValueToDecimal();

                        // Narabotka_na_konec_perioda is the carried-over Resurs_na_konec_perioda
                        // minus the resource still remaining.
                        charge.Narabotka_na_konec_perioda = charge.ResursNaKonecPeriodaValue
                            .Subtract(charge.OstatokResursaNaKonecPeriodaValue)
                            .ValueToDecimal();

                        // Money is written off at the previous balance's rate per resource unit.
                        // With funds 1000 and resource 500 the rate is 2. Correction 20 then costs
                        // 40, discharge 480 costs 960, the sum is 1000, and the remaining funds
                        // are 0.
                        charge.Korrektirovka_spisaniya = previousPeriodOstatok.Ostatok_sredstv_na_konec_perioda /
                                                         previousPeriodOstatok.OstatokResursaNaKonecPeriodaSystem *
                                                         charge.KorrektirovkaNarabotkiSystem;

                        charge.Spisanie_za_period = previousPeriodOstatok.Ostatok_sredstv_na_konec_perioda /
                                                    previousPeriodOstatok.OstatokResursaNaKonecPeriodaSystem *
                                                    charge.NarabotkaZaPeriodSystem;

                        charge.Summa_spisaniya_za_period = charge.Korrektirovka_spisaniya + charge.Spisanie_za_period;


                        // Records with a zero total are neither completed nor saved. Remaining
                        // funds and Narabotka_na_nachalo_perioda are only set on records that will
                        // be stored.
                        if (charge.Summa_spisaniya_za_period != 0)
                        {
                            charge.Ostatok_sredstv_na_konec_perioda = previousPeriodOstatok.Ostatok_sredstv_na_konec_perioda
                                                                      - charge.Summa_spisaniya_za_period;
                            charge.Narabotka_na_nachalo_perioda =
                                previousPeriodOstatok.Narabotka_na_konec_perioda;
                            saveEntitiesList.Add(charge);
                        }
                    }
                }


                // Both batches are saved together in one call. insertedRowCount is set only after
                // this call returns; any exception in the try block leaves it at -1 and returns
                // false.
                _entityManager.SaveEntities(saveEntitiesList, true, false, null);
                insertedRowCount = saveEntitiesList.Count;
            }
            catch (Exception ex)
            {
                insertedRowCount = -1;
                _logger.Error(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null period throws. Otherwise every record linked to the period is loaded and deleted
        /// with runBeforeDelete set, and any exception is logged and reported as false.
        /// </summary>
        public bool DeleteChargeOff97AccountReportData(OtchetnijPeriod period)
        {
            if (period == null)
            {
                throw new ArgumentNullException(nameof(period),
                    "Не задан отчетный период для удаления данных отчета Списание 97 счета");
            }

            try
            {
                var chargeOffObjs = GetChargeOff97AccountEntities(period);
                _entityManager.DeleteEntities(chargeOffObjs, runBeforeDelete: true);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// A new manager is created on each insert call, covering only the given details up to
        /// cutOffDate.
        /// </summary>
        private IHistoricalDataManager GetHistoricalDataManager(IDetail[] details,
            DateTime cutOffDate)
        {
            return new Planning.ToirHistoricalDataManager(details, _entityManager, _dataStructService.GetModel(),
                cutOffDate);
        }

        /// <summary>
        /// Discharge of one counter class on one detail between the period's StartDate and EndDate,
        /// as computed by the manager.
        /// </summary>
        private IValue GetDischargeValueForPeriod(OtchetnijPeriod period, ICounterClass counterClass,
            IDetail detail, IHistoricalDataManager manager)
        {
            return manager.GetDischargeValue(period.StartDate, period.EndDate, counterClass, detail);
        }

        #endregion
    }
}
