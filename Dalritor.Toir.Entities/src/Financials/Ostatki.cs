/*
 * Declares an entity holding end-of-period figures linked to a FinansovayaOperaciya and an
 * OtchetnijPeriod, with raw decimal amounts stored through the base indexer under static
 * descriptors. The counter kind in Vid_schetchika decides how those raw numbers are read. Three
 * computed properties hand a number and the counter kind to ValueHelper.GetValue to get an IValue.
 * OstatokResursaNaKonecPeriodaSystem instead goes through GetSystemValue to get a decimal in the
 * counter kind's system representation. None of the computed members are stored; each is
 * recalculated on every read.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Algorithm;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;
using System;

namespace Dalritor.Toir.Entities.Financials
{
    public class Ostatki : BaseEntity
    {
        #region Metadata

        /// <summary>
        /// The string name of this entity type, usable without an instance.
        /// </summary>
        public const string Type = "Ostatki";
        #region Reflection 
        /// <summary>
        /// These descriptors are static with internal setters, so one assignment inside the
        /// assembly serves every instance.
        /// </summary>
        public static IModelPropertyInfo Finansovaya_operaciyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Otchetnij_periodPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Prichina_vozniknoveniyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Ostatok_sredstv_na_konec_periodaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Ostatok_resursa_na_konec_periodaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_na_konec_periodaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Resurs_na_konec_periodaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Data_okonchaniya_periodaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo PrioritetPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Vid_schetchikaPropertyInfo { get; internal set; }
        #endregion

        #region Fields Name

        /// <summary>
        /// Derives from nothing, matching Ostatki's direct BaseEntity base. It lists the ten stored
        /// field names, each equal to its property's name.
        /// </summary>
        public class PropertyName
        {
            public const string Finansovaya_operaciya = "Finansovaya_operaciya";
            public const string Otchetnij_period = "Otchetnij_period";
            public const string Prichina_vozniknoveniya = "Prichina_vozniknoveniya";
            public const string Ostatok_sredstv_na_konec_perioda = "Ostatok_sredstv_na_konec_perioda";
            public const string Ostatok_resursa_na_konec_perioda = "Ostatok_resursa_na_konec_perioda";
            public const string Narabotka_na_konec_perioda = "Narabotka_na_konec_perioda";
            public const string Resurs_na_konec_perioda = "Resurs_na_konec_perioda";
            public const string Data_okonchaniya_perioda = "Data_okonchaniya_perioda";
            public const string Prioritet = "Prioritet";
            public const string Vid_schetchika = "Vid_schetchika";
        }

        #endregion 
        #endregion

        #region Properties

        public FinansovayaOperaciya Finansovaya_operaciya
        {
            get { return (FinansovayaOperaciya)this[Finansovaya_operaciyaPropertyInfo]; }
            set { this[Finansovaya_operaciyaPropertyInfo] = value; }
        }
        public OtchetnijPeriod Otchetnij_period
        {
            get { return (OtchetnijPeriod)this[Otchetnij_periodPropertyInfo]; }
            set { this[Otchetnij_periodPropertyInfo] = value; }
        }
        public string Prichina_vozniknoveniya
        {
            get { return (string)this[Prichina_vozniknoveniyaPropertyInfo]; }
            set { this[Prichina_vozniknoveniyaPropertyInfo] = value; }
        }
        /// <summary>
        /// The stored amounts are decimal? and carry no unit of their own. The IValue and
        /// system-value members below interpret them through Vid_schetchika.
        /// </summary>
        public decimal? Ostatok_sredstv_na_konec_perioda
        {
            get { return (decimal?)this[Ostatok_sredstv_na_konec_periodaPropertyInfo]; }
            set { this[Ostatok_sredstv_na_konec_periodaPropertyInfo] = value; }
        }
        public decimal? Ostatok_resursa_na_konec_perioda
        {
            get { return (decimal?)this[Ostatok_resursa_na_konec_periodaPropertyInfo]; }
            set { this[Ostatok_resursa_na_konec_periodaPropertyInfo] = value; }
        }
        public decimal? Narabotka_na_konec_perioda
        {
            get { return (decimal?)this[Narabotka_na_konec_periodaPropertyInfo]; }
            set { this[Narabotka_na_konec_periodaPropertyInfo] = value; }
        }
        public decimal? Resurs_na_konec_perioda
        {
            get { return (decimal?)this[Resurs_na_konec_periodaPropertyInfo]; }
            set { this[Resurs_na_konec_periodaPropertyInfo] = value; }
        }
        public DateTime? Data_okonchaniya_perioda
        {
            get { return (DateTime?)this[Data_okonchaniya_periodaPropertyInfo]; }
            set { this[Data_okonchaniya_periodaPropertyInfo] = value; }
        }

        public int? Prioritet
        {
            get { return (int?)this[PrioritetPropertyInfo]; }
            set { this[PrioritetPropertyInfo] = value; }
        }
        /// <summary>
        /// The counter kind. Its ValueType supplies the Converter, the Zero value and the
        /// SystemTypeConverter used by GetSystemValue.
        /// </summary>
        public SpravochnikVidovSchetchikov Vid_schetchika
        {
            get { return (SpravochnikVidovSchetchikov)this[Vid_schetchikaPropertyInfo]; }
            set { this[Vid_schetchikaPropertyInfo] = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only forwards both arguments to BaseEntity; nothing is initialised here.
        /// </summary>
        public Ostatki(Dalritor.Core.DataStruct.EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }
        #endregion
        /// <summary>
        /// Computed on each read and not stored. It pairs the raw Resurs_na_konec_perioda with the
        /// counter kind through ValueHelper.GetValue, and the two properties after it do the same
        /// for their own fields.
        /// </summary>
        public IValue ResursNaKonecPeriodaValue
        {
            get { return ValueHelper.GetValue(Resurs_na_konec_perioda, Vid_schetchika); }
        }

        public IValue OstatokResursaNaKonecPeriodaValue
        {
            get { return ValueHelper.GetValue(Ostatok_resursa_na_konec_perioda, Vid_schetchika); }
        }

        public IValue NarabotkaNaKonecPeriodaValue
        {
            get { return ValueHelper.GetValue(Narabotka_na_konec_perioda, Vid_schetchika); }
        }

        /// <summary>
        /// The balance in system form as a plain decimal, not a nullable one. If the counter's
        /// converter yields null for the stored value, GetSystemValue substitutes the counter
        /// kind's zero.
        /// </summary>
        public decimal OstatokResursaNaKonecPeriodaSystem
        {
            get { return GetSystemValue(Ostatok_resursa_na_konec_perioda); }
        }

        /// <summary>
        /// This is a two-step conversion. The value type's Converter turns the raw decimal into an
        /// IValue. The SystemTypeConverter then converts that IValue back to an object, which
        /// Convert.ToDecimal turns into the result. Vid_schetchika is dereferenced directly, so an
        /// unset counter kind throws NullReferenceException.
        /// </summary>
        protected decimal GetSystemValue(decimal? value)
        {
            var v = Vid_schetchika.ValueType.Converter.Convert(value);
            // The ?? substitutes ValueType.Zero when Convert returns null, so ConvertBack never
            // receives null from this path. The explicit interface cast throws
            // InvalidCastException if SystemTypeConverter does not implement IConverter<IValue,
            // object>.
            return System.Convert.ToDecimal(((IConverter<IValue, object>)Vid_schetchika.ValueType.SystemTypeConverter).ConvertBack(v ?? Vid_schetchika.ValueType.Zero));
        }
    }
}
