using System;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Класс счётчика наработки.
    /// </summary>
    public interface ICounterClass: IEquatable<ICounterClass>, IUniqueIdentifiable        
    {
        /// <summary>
        /// Тип значения
        /// </summary>
        IValueType ValueType { get; }

        /// <summary>
        /// Наименование класса счётчика наработки
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Календарный или усыпляемый
        /// </summary>
        bool IsCalendar { get; }

        /// <summary>
        /// По какой наработке, с какой даты начинать отсчёт наработки для календарного счётчика
        /// </summary>
        CalendarCounterType CalendarCounterType { get; }

        /// <summary>
        /// Где отображать по умолчанию (01 – начало, 11 – под счётчиком, 020 – посередине и т.д.)
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// Является ли командой наращения наработки (например, «Расчётное время», «Налёт часов», «Контактный налёт» )
        /// </summary>
        CounterType CounterType { get; }
    }

}
