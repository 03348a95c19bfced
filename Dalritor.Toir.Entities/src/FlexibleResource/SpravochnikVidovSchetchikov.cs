/*
 * SpravochnikVidovSchetchikov stores one counter class: its unit, a calendar flag, increment
 * versus total type, calendar start kind and an order value. It implements ICounterClass by
 * reading raw runtime properties and converting them on each access. Unset values get fixed
 * defaults: false, Increment, FromServiceStartDate and -1. Only CalendarCounterType can be written
 * through its enum, and that write throws for an undefined value instead of storing a default.
 * Equality goes by Uid and also handles null identifiers on either side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Helpers;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Resurs and Schetchik both reference an instance of this class through their
    /// Spravochnik_schetchikov field.
    /// </summary>
    public class SpravochnikVidovSchetchikov : BaseEntity, ICounterClass, IEquatable<ICounterClass>, IUniqueIdentifiable
    {
        public const string Type = "Spravochnik_vidov_schetchikov";

        public bool Equals(ICounterClass other)
        {
            if (other == null) return false;

            // The two-argument Equals here is the static object.Equals, so two null Uids count as
            // equal and a single null Uid as unequal, without throwing.
            return Equals(Uid, other.Uid);
        }

        /// <summary>
        ///     Counter's UID
        /// </summary>
        public IUniqueIdentifier Uid
        {
            get { return UID; }
        }

        /// <summary>
        ///     Value type from value unit
        /// </summary>
        public IValueType ValueType
        {
            // Reads through Edinica_izmereniya without a null check, so the unit must be set
            // before ValueType is read; otherwise a NullReferenceException follows.
            get { return Edinica_izmereniya.ValueType; }
        }

        /// <summary>
        ///     Counter is calendar
        /// </summary>
        public bool IsCalendar
        {
            // An unset Kalendarnij reads as false.
            get { return Kalendarnij ?? false; }
        }

        /// <summary>
        ///     Counter type enum
        /// </summary>
        public CounterType CounterType
        {
            // Converts Inkrement_Narabotka on every read; there is no setter, so the type changes
            // only through the raw field.
            get { return ConvertStringToCounterType(Inkrement_Narabotka); }
        }

        /// <summary>
        ///     tech object counter priority.
        /// </summary>
        public int Priority
        {
            // An unset Poryadok reads as -1. For example, null gives -1 while a stored 0 gives 0,
            // so in an ascending sort an unset class comes before any class with a non-negative
            // order.
            get { return Poryadok ?? -1; }
        }

        /// <summary>
        /// Only the exact TOTAL text yields Total; INCREMENT, null and any other text read as
        /// Increment.
        /// </summary>
        public static CounterType ConvertStringToCounterType(string inkrementNarabotka)
        {
            switch (inkrementNarabotka)
            {
                case CounterTypeValues.INCREMENT:
                    return CounterType.Increment;
                case CounterTypeValues.TOTAL:
                    return CounterType.Total;
                default:
                    return CounterType.Increment;
            }
        }

        /// <summary>
        /// Exact matches of the three CalendarCounterTypeValues texts map to their kinds; null or
        /// other text reads as FromServiceStartDate.
        /// </summary>
        public static CalendarCounterType ConvertStringToCalendarCounterType(string value)
        {
            switch (value)
            {
                case CalendarCounterTypeValues.FROM_SERVICE_START_DATE:
                    return CalendarCounterType.FromServiceStartDate;
                case CalendarCounterTypeValues.FROM_PRODUCTION_DATE:
                    return CalendarCounterType.FromProductionDate;
                case CalendarCounterTypeValues.FROM_INSTALL_DATE:
                    return CalendarCounterType.FromInstallDate;
                default:
                    return CalendarCounterType.FromServiceStartDate;
            }
        }

        /// <summary>
        /// Unlike the other converters, an undefined enum value throws ArgumentOutOfRangeException
        /// instead of falling back, so an integer cast outside the three members never reaches
        /// storage.
        /// </summary>
        public static string ConvertCalendarCounterTypeToString(CalendarCounterType calendarCounterType)
        {
            switch (calendarCounterType)
            {
                case CalendarCounterType.FromServiceStartDate:
                    return CalendarCounterTypeValues.FROM_SERVICE_START_DATE;
                case CalendarCounterType.FromProductionDate:
                    return CalendarCounterTypeValues.FROM_PRODUCTION_DATE;
                case CalendarCounterType.FromInstallDate:
                    return CalendarCounterTypeValues.FROM_INSTALL_DATE;
                default:
                    throw new ArgumentOutOfRangeException(nameof(calendarCounterType));
            }
        }

        /// <summary>
        ///     Тип календарного счетчика
        /// </summary>
        public CalendarCounterType CalendarCounterType
        {
            // A read of an unset field gives FromServiceStartDate. Writing FromServiceStartDate,
            // however, stores its text, so after that assignment the field is no longer null.
            get { return ConvertStringToCalendarCounterType(Tip_kalendarnogo_schetchika); }
            set { Tip_kalendarnogo_schetchika = ConvertCalendarCounterTypeToString(value); }
        }

        /// <summary>
        /// Loads every counter class with LoadAllProperties set and returns the results as a list,
        /// so the query runs once.
        /// </summary>
        public static ICollection<SpravochnikVidovSchetchikov> GetAll(IEntityManager entityManager, IModel model)
        {
            RetrieveOptions<SpravochnikVidovSchetchikov> options = new RetrieveOptions<SpravochnikVidovSchetchikov>(model)
            {
                LoadAllProperties = true
            };
            return entityManager.GetEntities<SpravochnikVidovSchetchikov>(options).ToList();
        }

        #region Runtime properties and PropertyNames class

        /// <summary>
        /// Names of the runtime properties as string constants, one for each descriptor below.
        /// </summary>
        public class PropertyName
        {
            public const string Edinica_izmereniya = "Edinica_izmereniya";
            public const string Kalendarnij = "Kalendarnij";
            public const string Inkrement_Narabotka = "Inkrement_Narabotka";
            public const string Tip_kalendarnogo_schetchika = "Tip_kalendarnogo_schetchika";
            public const string Naimenovanie_schetchika = "Naimenovanie_schetchika";
            public const string Poryadok = "Poryadok";
            public const string Naimenovanie_dlya_otobrazheniya = "Naimenovanie_dlya_otobrazheniya";
        }

        /// <summary>
        /// Static descriptors shared by all instances. The typed accessors index with them, and
        /// each stays null until code with internal access assigns it.
        /// </summary>
        [RuntimeProperty]
        public static IModelPropertyInfo Edinica_izmereniyaPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo KalendarnijPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Inkrement_NarabotkaPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Tip_kalendarnogo_schetchikaPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Naimenovanie_schetchikaPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo PoryadokPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Naimenovanie_dlya_otobrazheniyaPropertyInfo { get; internal set; }

        /// <summary>
        /// Unit entity that ValueType reads from. A stored value of another type throws
        /// InvalidCastException on read, as with every accessor here.
        /// </summary>
        public EdinicaIzmereniyaResursov Edinica_izmereniya
        {
            get { return (EdinicaIzmereniyaResursov) this[Edinica_izmereniyaPropertyInfo]; }
            set { this[Edinica_izmereniyaPropertyInfo] = value; }
        }

        public bool? Kalendarnij
        {
            get { return (bool?) this[KalendarnijPropertyInfo]; }
            set { this[KalendarnijPropertyInfo] = value; }
        }

        public string Inkrement_Narabotka
        {
            get { return (string) this[Inkrement_NarabotkaPropertyInfo]; }
            set { this[Inkrement_NarabotkaPropertyInfo] = value; }
        }

        /// <summary>
        /// Raw text behind CalendarCounterType; text written directly that is outside
        /// CalendarCounterTypeValues reads back as FromServiceStartDate.
        /// </summary>
        public string Tip_kalendarnogo_schetchika
        {
            get { return (string) this[Tip_kalendarnogo_schetchikaPropertyInfo]; }
            set { this[Tip_kalendarnogo_schetchikaPropertyInfo] = value; }
        }

        public string Naimenovanie_schetchika
        {
            get { return (string) this[Naimenovanie_schetchikaPropertyInfo]; }
            set { this[Naimenovanie_schetchikaPropertyInfo] = value; }
        }

        /// <summary>
        /// Raw order value; Priority maps null to -1.
        /// </summary>
        public int? Poryadok
        {
            get { return (int?) this[PoryadokPropertyInfo]; }
            set { this[PoryadokPropertyInfo] = value; }
        }

        public string Naimenovanie_dlya_otobrazheniya
        {
            get { return (string) this[Naimenovanie_dlya_otobrazheniyaPropertyInfo]; }
            set { this[Naimenovanie_dlya_otobrazheniyaPropertyInfo] = value; }
        }

        /// <summary>
        /// Explicit ICounterClass name that returns the base Name, not Naimenovanie_schetchika or
        /// Naimenovanie_dlya_otobrazheniya.
        /// </summary>
        string ICounterClass.Name
        {
            get { return Name; }
        }

        #endregion

        #region Contant Values Classes

        /// <summary>
        /// The three texts ConvertCalendarCounterTypeToString writes and
        /// ConvertStringToCalendarCounterType recognises; both sides must match exactly for a value
        /// to round-trip.
        /// </summary>
        public static class CalendarCounterTypeValues
        {
            public const string FROM_SERVICE_START_DATE = "От даты начала эксплуатации";
            public const string FROM_PRODUCTION_DATE = "От даты выпуска";
            public const string FROM_INSTALL_DATE = "От даты установки";
        }

        /// <summary>
        /// Texts compared by ConvertStringToCounterType; only TOTAL changes the result from the
        /// default Increment.
        /// </summary>
        public static class CounterTypeValues
        {
            public const string INCREMENT = "Инкремент";
            public const string TOTAL = "Наработка";
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Hands construction to BaseEntity; no property gets a default value here.
        /// </summary>
        public SpravochnikVidovSchetchikov(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion
    }
}
