/*
 * Represents a unit of measure entity whose stored data-type text picks a value type by exact
 * match against the TypeNames constants. Each typed accessor reads and writes through the base
 * indexer, keyed by the matching static property descriptor. Those descriptors have internal
 * setters and are not assigned in this class. TypeNames also supplies the list of allowed texts,
 * and ConvertStringToValueType maps each of those texts back to a value type.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Unit of measure for resource and counter values. The stored Tip_dannih text selects the
    /// value type.
    /// </summary>
    public class EdinicaIzmereniyaResursov : BaseEntity
    {
        public const string Type = "Edinica_izmereniya_resursov";

        public IValueType ValueType
        {
            // Null when Tip_dannih is unset or unknown. Callers get null rather than a default
            // type.
            get { return ConvertStringToValueType(Tip_dannih); }
        }

        /// <summary>
        ///     Use minus
        /// </summary>
        public bool AllowNegative
        {
            // False unless CanBeNegative is explicitly true; an unset flag counts as false.
            get { return CanBeNegative ?? false; }
        }

        /// <summary>
        /// Static, so it can be called with raw text and no entity. The string switch compares
        /// exactly and is case-sensitive, and a null argument falls to default. For example,
        /// "Целочисленное" gives Int32Value.ValueType, while the same word in lower case or with a
        /// trailing space gives null.
        /// </summary>
        public static IValueType ConvertStringToValueType(string tipDannih)
        {
            switch (tipDannih)
            {
                // Both hour formats map to the same HoursDurationValue type, so the returned value
                // type does not tell them apart.
                case TypeNames.HOURS_MINUTES:
                    return HoursDurationValue.ValueType;
                case TypeNames.HOURS_MINUTES_SECONDS:
                    return HoursDurationValue.ValueType;
                case TypeNames.DECIMAL:
                    return DecimalValue.ValueType;
                case TypeNames.DECIMAL2:
                    return Decimal2Value.ValueType;
                case TypeNames.INTEGER:
                    return Int32Value.ValueType;
                case TypeNames.YEARS_MONTHS_DAYS:
                    return YearsDurationValue.ValueType;
                default:
                    return null;
            }
        }

        #region Runtime properties and PropertyNames class

        /// <summary>
        /// Each constant's value equals its own name, so these texts name the stored properties
        /// without string literals scattered elsewhere.
        /// </summary>
        public class PropertyName
        {
            public const string Naimenovanie_sokraschenie = "Naimenovanie_sokraschenie";
            public const string Novoe_svojstvo_1_1 = "Novoe_svojstvo_1_1";
            public const string Tip_dannih = "Tip_dannih";
            public const string Naimenovanie_v_ed_chisle = "Naimenovanie_v_ed_chisle";
            public const string CanBeNegative = "CanBeNegative";
        }

        /// <summary>
        /// Shared by all instances; the matching instance accessor below uses it as the indexer
        /// key.
        /// </summary>
        [RuntimeProperty]
        public static IModelPropertyInfo Naimenovanie_sokrascheniePropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Novoe_svojstvo_1_1PropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Tip_dannihPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Naimenovanie_v_ed_chislePropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo CanBeNegativePropertyInfo { get; internal set; }

        public string Naimenovanie_sokraschenie
        {
            get { return (string) this[Naimenovanie_sokrascheniePropertyInfo]; }
            set { this[Naimenovanie_sokrascheniePropertyInfo] = value; }
        }

        public string Novoe_svojstvo_1_1
        {
            get { return (string) this[Novoe_svojstvo_1_1PropertyInfo]; }
            set { this[Novoe_svojstvo_1_1PropertyInfo] = value; }
        }

        /// <summary>
        /// Source text for ValueType. ValueType is computed on each read and not cached, so setting
        /// this changes the next ValueType result.
        /// </summary>
        public string Tip_dannih
        {
            get { return (string) this[Tip_dannihPropertyInfo]; }
            set { this[Tip_dannihPropertyInfo] = value; }
        }

        public string Naimenovanie_v_ed_chisle
        {
            get { return (string) this[Naimenovanie_v_ed_chislePropertyInfo]; }
            set { this[Naimenovanie_v_ed_chislePropertyInfo] = value; }
        }

        /// <summary>
        /// The cast keeps an unset stored value as null rather than false; AllowNegative is what
        /// folds that null into false.
        /// </summary>
        public bool? CanBeNegative
        {
            get { return (bool?) this[CanBeNegativePropertyInfo]; }
            set { this[CanBeNegativePropertyInfo] = value; }
        }

        #endregion

        #region Contant Values Classes

        /// <summary>
        /// Stored texts matched exactly by ConvertStringToValueType. A changed spelling makes
        /// ValueType return null for existing units.
        /// </summary>
        public static class TypeNames
        {
            public const string HOURS_MINUTES = "Часы/Минуты";
            public const string HOURS_MINUTES_SECONDS = "Часы/Минуты/Секунды";
            public const string DECIMAL = "Десятичное";
            public const string DECIMAL2 = "Десятичное (2)";
            public const string INTEGER = "Целочисленное";
            public const string YEARS_MONTHS_DAYS = "Года/Месяцы/Дни";

            /// <summary>
            /// Typed as object and builds a new array on each read, so callers cannot change the
            /// list through it. It holds all six texts, each of which has a matching case in
            /// ConvertStringToValueType.
            /// </summary>
            public static object ItemsSource
            {
                get { return new[] {HOURS_MINUTES, HOURS_MINUTES_SECONDS, DECIMAL, DECIMAL2, INTEGER, YEARS_MONTHS_DAYS}; }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Passes both arguments to BaseEntity and does nothing else.
        /// </summary>
        public EdinicaIzmereniyaResursov(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion
    }
}
