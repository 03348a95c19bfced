using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    /// <summary>Счетчик (наработка) изделия.</summary>
    internal class Deliver2Counter : ICounter
    {
        /// <summary>Идентификатор объекта</summary>
        public IUniqueIdentifier Uid { get; set; }


        public bool Equals(ICounter other)
        {
            // A null argument compares unequal; equality rests on Uid alone, so two counters with
            // the same Uid match even if their class, flags or name differ.
            if (other == null) return false;
            // Uid must be set before comparing, or this call throws a NullReferenceException.
            return Uid.Equals(other.Uid);
        }

        /// <summary>Класс счетчика</summary>
        public Deliver2CounterClass CounterClass { get; set; }

        /// <summary>Класс счетчика</summary>
        ICounterClass ICounter.CounterClass
        { get { return CounterClass; } }

        /// <summary>Счетчик учитывается по двигателю</summary>
        public bool CountSne { get; set; }

        /// <summary>Счетчик учитывается по ВСУ</summary>
        public bool CountPpr { get; set; }

        /// <summary>Счетчик учитывается по тн гарантии</summary>
        public bool CountGuarantee { get; set; }

        /// <summary>Стандартная деталь для этого счетчика</summary>
        public Deliver2StandardDetail StandardDetail { get; set; }

        /// <summary>Стандартная деталь для этого счетчика</summary>
        IStandardDetail ICounter.StandardDetail
        { get { return StandardDetail; } }

        /// <summary>Признак наследуемости счетчика дочерним объектом</summary>
        public CounterInheritance Inheritance { get; set; }

        /// <summary>Наименование</summary>
        public string Name { get; set; }
    }
}
