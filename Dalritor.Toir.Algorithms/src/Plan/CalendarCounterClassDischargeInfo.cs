/*
 * Derives calendar usage for one counter class as year durations measured from the current
 * DateTime back to stored reference dates: commissioning origin, last repair, guarantee start and
 * planning start. Each total is computed on first read and then cached behind its own flag.
 * AddDischarge only moves DateTime and clears every flag, so the next read measures from the new
 * date. DropTotalPpr restarts the repair interval at the current date.
 */
using System;
using Dalritor.DataStruct.Durations;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// Информация о Календарном наработанном ресурсе по классу наработки
    /// </summary>
    public class CalendarCounterClassDischargeInfo : CounterClassDischargeInfo
    {
        /// <summary>
        /// Reference point for TotalSne; fixed for the object's lifetime.
        /// </summary>
        private readonly DateTime _workTimeOrigin;
        /// <summary>
        /// Not readonly because DropTotalPpr moves it to the current DateTime, and Clone passes the
        /// moved value on.
        /// </summary>
        private DateTime _lastRepairDate;
        private readonly DateTime? _garanteeStartDate;
        private readonly DateTime _startPlanningDate;

        /// <summary>
        /// Each flag says whether its cached value matches the current DateTime; AddDischarge
        /// clears all four.
        /// </summary>
        private bool _totalSneCalculated;
        private bool _totalPprCalculated;
        private bool _totalGuaranteeCalculated;
        private bool _incremetCalculated;

        private IValue _totalSne;
        private IValue _totalPpr;
        private IValue _totalGuarantee;
        private IValue _incremet;

        public CalendarCounterClassDischargeInfo(DateTime date, DateTime workTimeOrigin, DateTime lastRepairDate,
            DateTime? garanteeStartDate, DateTime startPlanningDate)
        {
            DateTime = date;
            _workTimeOrigin = workTimeOrigin;
            _lastRepairDate = lastRepairDate;
            _garanteeStartDate = garanteeStartDate;
            _startPlanningDate = startPlanningDate;
        }

        public override IValue TotalSne
        {
            get
            {
                if (!_totalSneCalculated)
                {
                    _totalSne = new YearsDurationValue(YearsDuration.Difference(DateTime, _workTimeOrigin));
                    _totalSneCalculated = true;
                }
                return _totalSne;
            }
            set
            {
                // The totals are derived from dates only, so assigning them is rejected; the
                // overrides of AddDischarge and Clone never call these setters.
                throw new InvalidOperationException();
            }
        }

        public override IValue TotalPpr
        {
            get
            {
                if (!_totalPprCalculated)
                {
                    _totalPpr = new YearsDurationValue(YearsDuration.Difference(DateTime, _lastRepairDate));
                    _totalPprCalculated = true;
                }
                return _totalPpr;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override IValue TotalGuarantee
        {
            get
            {
                if (!_totalGuaranteeCalculated)
                {
                    // With no guarantee start date the result is null, and the flag is still set
                    // so the null stays cached; GetDischarge for Guarantee then returns null.
                    _totalGuarantee = _garanteeStartDate.HasValue ? new YearsDurationValue(YearsDuration.Difference(DateTime, _garanteeStartDate.Value)) : null;
                    _totalGuaranteeCalculated = true;
                }
                return _totalGuarantee;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override IValue IncrementSne
        {
            get
            {
                if (!_incremetCalculated)
                {
                    _incremet = new YearsDurationValue(YearsDuration.Difference(DateTime, _startPlanningDate));
                    _incremetCalculated = true;
                }
                return _incremet;
            }
            set
            {
                throw new InvalidOperationException();
            }
        }

        public override void AddDischarge(IValue increment, DateTime date)
        {
            // The increment is ignored, because calendar usage follows from the date alone.
            DateTime = date;
            _totalSneCalculated = false;
            _totalPprCalculated = false;
            _totalGuaranteeCalculated = false;
            _incremetCalculated = false;
        }

        /// <summary>
        /// сбрасываем просчитанный календарный ППР
        /// </summary>
        public override void DropTotalPpr()
        {
            _lastRepairDate = DateTime;
            // The flag is left as is: if it was set, Zero is returned until the next AddDischarge;
            // if not, the getter measures from the moved repair date to DateTime.
            _totalPpr = CounterClass.ValueType.Zero;
        }

        public override object Clone()
        {
            // The cached values are not copied, so the clone computes each total on its first
            // read.
            return new CalendarCounterClassDischargeInfo(DateTime, _workTimeOrigin, _lastRepairDate, _garanteeStartDate, _startPlanningDate)
            {
                CounterClass = CounterClass,
                Detail = Detail
            };
        }
    }
}
