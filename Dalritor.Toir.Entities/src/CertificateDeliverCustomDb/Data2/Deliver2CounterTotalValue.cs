using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    /// <summary>Значение суммарного счетчика (наработки) изделия на определенную дату</summary>
    internal class Deliver2CounterTotalValue : ICounterTotalValue
    {
        /// <summary>Идентификатор объекта</summary>
        public IUniqueIdentifier Uid { get; set; }

        /// <summary>Счетчик, за который записаны значения наработки с детали</summary>
        public Deliver2Counter Counter { get; set; }

        /// <summary>Счетчик, за который записаны значения наработки с детали</summary>
        ICounter ICounterTotalValue.Counter
        { get { return Counter; } }

        /// <summary>Деталь, на которой произведен наработок</summary>
        public Deliver2Detail Detail { get; set; }

        /// <summary>Деталь, на которой произведен наработок</summary>
        IDetail ICounterTotalValue.Detail
        { get { return Detail; } }

        /// <summary>Момент записи наработки</summary>
        public DateTime DateTime { get; set; }

        /// <summary>Значение общей наработки с момента установки, НВ_ЧАСОВ</summary>
        public IValue TotalSne { get; set; }

        /// <summary>Значение наработки ВСУ с момента установки, НВ_ЧАСОВ_ВСУ</summary>
        public IValue TotalPpr { get; set; }

        /// <summary>Значение общей наработки с момента установки с учетом влияющих факторов, НВ_ЧАСОВ_О</summary>
        public IValue TotalGuarantee { get; set; }
    }
}
