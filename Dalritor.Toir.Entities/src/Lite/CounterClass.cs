/*
 * Holds the descriptive data of a counter class: its value type, name and title, calendar
 * settings, counter type and priority. The uid is fixed at construction and must not be null,
 * while every other member can be set freely.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Lite
{
    public class CounterClass : ICounterClass
    {
        private readonly IUniqueIdentifier _uid;
        public CounterClass(IUniqueIdentifier uid)
        {
            if (uid == null) throw new ArgumentNullException(nameof(uid));
            _uid = uid;
        }

        /// <summary>
        /// Equality uses the uid alone, so two instances with the same uid but different names
        /// count as equal.
        /// </summary>
        public bool Equals(ICounterClass other)
        {
            if (other == null) return false;
            return Uid.Equals(other.Uid);
        }

        public IUniqueIdentifier      Uid              => _uid;
        public IValueType             ValueType        { get; set; }
        public string                 Name             { get; set; }
        public string                 Title            { get; set; }
        public bool                   IsCalendar       { get; set; }
        public CounterType            CounterType      { get; set; }
        public int                    Priority         { get; set; }
        public CalendarCounterType    CalendarCounterType { get; set; }
    }
}
