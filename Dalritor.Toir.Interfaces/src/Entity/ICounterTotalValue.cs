using System;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Значение наработки и её типа
    /// </summary>
    public interface ICounterTotalValue : IUniqueIdentifiable
    {
        /// <summary>
        /// Counter the totals refer to; its class supplies the value type.
        /// </summary>
        ICounter Counter { get; }

        /// <summary>
        /// Узел, на котором произведена наработка
        /// </summary>
        IDetail Detail { get; }

        /// <summary>
        /// Дата вноса показания по наработке
        /// </summary>
        DateTime DateTime { get; }

        /// <summary>
        /// Наработка по ресурсу в соответствующих единицах измерения с накоплением «Из ресурса в ресурс», как СНЭ
        /// </summary>
        IValue TotalSne { get; }

        /// <summary>
        /// Наработка по ППР в соответствующих единицах измерения с накоплением «Из ремонта в ремонт», как ППР
        /// </summary>
        IValue TotalPpr { get; }

        /// <summary>
        /// Гарантийная наработка в соответствующих единицах измерения  
        /// </summary>
        IValue TotalGuarantee { get; }
    }

}
