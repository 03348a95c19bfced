/*
 * Chooses, for each kind of finance operation, which resource figure the historical data manager
 * supplies for a detail on a given date and counter class. Purchase takes the assigned resource.
 * Repair and prolongation both take the between-repairs resource once the detail has a non-zero
 * repair number, and the before-first-repair resource otherwise. Each subclass receives the
 * manager through its constructor and discards the manager's out value.
 */
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Controllers.Financials
{
    /// <summary>
    /// Subclasses store the manager in HistoricalDataManager, which GetResource reads on every
    /// call.
    /// </summary>
    public abstract class FinanceOperationResourceCalculator
    {
        protected IHistoricalDataManager HistoricalDataManager { get; set; }

        public abstract IValue GetResource(
            System.DateTime date,
            ICounterClass counterClass,
            IDetail toir);
    }

    public class FinancePurchaseResourceCalculator : FinanceOperationResourceCalculator
    {
        public FinancePurchaseResourceCalculator(IHistoricalDataManager manager)
        {
            this.HistoricalDataManager = manager;
        }

        public override IValue GetResource(
            System.DateTime date,
            ICounterClass counterClass,
            IDetail toir)
        {
            return this.HistoricalDataManager.GetAssignedResource(date, counterClass, toir, out var _);
        }
    }


    public class FinanceRepairResourceCalculator : FinanceOperationResourceCalculator
    {
        public FinanceRepairResourceCalculator(IHistoricalDataManager historyDataManager)
        {
            this.HistoricalDataManager = historyDataManager;
        }

        public override IValue GetResource(
            System.DateTime date,
            ICounterClass counterClass,
            IDetail toir)
        {
            // A RepairNumber of zero selects the before-first-repair resource; any other value,
            // including a negative one, selects the between-repairs resource.
            return toir.RepairNumber != 0
                ? this.HistoricalDataManager.GetBetweenRepairsResource(date, counterClass, toir, out var _)
                : this.HistoricalDataManager.GetBeforeFirstRepairResource(date, counterClass, toir, out var _);
        }
    }

    public class FinanceProlongationResourceCalculator : FinanceOperationResourceCalculator
    {
        public FinanceProlongationResourceCalculator(IHistoricalDataManager historyDataManager)
        {
            this.HistoricalDataManager = historyDataManager;
        }

        public override IValue GetResource(
            System.DateTime date,
            ICounterClass counterClass,
            IDetail toir)
        {
            // Uses the same rule as the repair calculator, so both operations yield the same
            // figure for the same detail, date and counter class.
            return toir.RepairNumber != 0
                ? this.HistoricalDataManager.GetBetweenRepairsResource(date, counterClass, toir, out var _)
                : this.HistoricalDataManager.GetBeforeFirstRepairResource(date, counterClass, toir, out var _);
        }
    }
}
