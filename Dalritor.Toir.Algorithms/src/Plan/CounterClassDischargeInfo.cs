using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Plan
{
    /// <summary>
    /// Информация об общем наработанном ресурсе по классу наработки
    /// </summary>
    public class CounterClassDischargeInfo : ICloneable
    {
        /// <summary>
        /// Accumulated usage for one counter class as of DateTime, split into totals since
        /// commissioning, since the last repair and since guarantee start.
        /// </summary>
        public DateTime DateTime { get; set; }
        public virtual IValue TotalSne { get; set; }
        public virtual IValue TotalPpr { get; set; }
        public virtual IValue TotalGuarantee { get; set; }
        public virtual IValue IncrementSne { get; set; }
        public ICounterClass CounterClass { get; set; }
        public IDetail Detail { get; set; }

        /// <summary>
        /// Shallow copy: the IValue references are shared, so mutation must replace values, not
        /// change them in place.
        /// </summary>
        public virtual object Clone()
        {
            return new CounterClassDischargeInfo
            {
                DateTime = DateTime,
                TotalSne = TotalSne,
                TotalGuarantee = TotalGuarantee,
                TotalPpr = TotalPpr,
                IncrementSne = IncrementSne,
                CounterClass = CounterClass,
                Detail = Detail
            };
        }

        public virtual void AddDischarge(IValue increment, DateTime date)
        {
            // IncrementSne and TotalSne must be non-null before the first call; PPR and guarantee
            // totals may be null and then stay null.
            IncrementSne = IncrementSne.Add(increment);
            TotalSne = TotalSne.Add(increment);
            TotalPpr = TotalPpr?.Add(increment);
            TotalGuarantee = TotalGuarantee?.Add(increment);
            DateTime = date;
        }

        /// <summary>
        /// возвращает нормативное значение 
        /// в зависимости от типа переданного ресурса
        /// </summary>
        /// <param name="vidResursa"></param>
        /// <returns></returns>
        public IValue GetDischarge(ResourceKind vidResursa)
        {
            // Between-repair and before-first-repair norms both compare against usage since the
            // last repair; the assigned norm compares against total since commissioning.
            switch (vidResursa)
            {
                case ResourceKind.BetweenRepair:
                    return TotalPpr;
                case ResourceKind.BeforeFirstRepair:
                    return TotalPpr;
                case ResourceKind.Assigned:
                    return TotalSne;
                case ResourceKind.Guarantee:
                    return TotalGuarantee;
                default:
                    // Any other kind has no matching total.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// сбрасываем просчитанный за период ППР
        /// </summary>
        public virtual void DropTotalPpr()
        {
            // Requires CounterClass to be set; the total restarts from that class's zero value.
            TotalPpr = CounterClass.ValueType.Zero;
        }
    }
}
