/*
 * Holds one counter class record for delivery data and exposes it through ICounterClass with
 * settable properties. Equality with another counter class is decided by Uid alone, and Priority
 * cannot be read from this type.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    /// <summary>Класс счетчика (наработки)</summary>
    internal class Deliver2CounterClass : ICounterClass
    {
        /// <summary>
        /// Two counter classes match when their identifiers are equal, whatever their name, value
        /// type or calendar settings. Uid must be set before this is called, because it is
        /// dereferenced without a null check.
        /// </summary>
        public bool Equals(ICounterClass other)
        {
            if (other == null) return false;
            return Uid.Equals(other.Uid);
        }

        /// <summary>Идентификатор объекта</summary>
        public IUniqueIdentifier Uid { get; set; }

        /// <summary>Тип значения</summary>
        public IValueType ValueType { get; set; }

        /// <summary>Наименование класса</summary>
        public string Name { get; set; }

        /// <summary>Признак "календарный"</summary>
        public bool IsCalendar { get; set; }

        /// <summary>Тип календарного счетчика</summary>
        public CalendarCounterType CalendarCounterType { get; set; }

        /// <summary>Приоритет</summary>
        public Int32 Priority
        {
            // Reading Priority always throws InvalidOperationException, so any caller gets an
            // exception instead of a value.
            get { throw new InvalidOperationException(); }
        }

        /// <summary>Тип счетчика</summary>
        public CounterType CounterType { get; set; }
    }
}
