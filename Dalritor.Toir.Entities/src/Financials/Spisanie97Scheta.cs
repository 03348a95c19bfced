/*
 * Write-off record derived from Ostatki that adds six nullable decimal fields and four derived
 * readings. The two Value properties pair Korrektirovka_narabotki and Narabotka_za_period with the
 * inherited Vid_schetchika through ValueHelper.GetValue. The two System properties pass the same
 * fields to the inherited GetSystemValue. The other four stored decimals are exposed only in raw
 * form.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;

namespace Dalritor.Toir.Entities.Financials
{
    /// <summary>
    /// Списание со счетов 97 (списание в расходы будущих периодов).
    /// </summary>
    public class Spisanie97Scheta : Ostatki
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Spisanie_97_scheta";

        /// <summary>
        /// Корректировка ресурса
        /// </summary>
        public IValue KorrektirovkaNarabotkiValue => ValueHelper.GetValue(Korrektirovka_narabotki, Vid_schetchika);

        /// <summary>
        /// Наработка за период
        /// </summary>
        public IValue NarabotkaZaPeriodValue => ValueHelper.GetValue(Narabotka_za_period, Vid_schetchika);

        /// <summary>
        /// Корректировка ресурса
        /// </summary>
        public decimal KorrektirovkaNarabotkiSystem => GetSystemValue(Korrektirovka_narabotki);

        /// <summary>
        /// Наработка за период
        /// </summary>
        public decimal NarabotkaZaPeriodSystem => GetSystemValue(Narabotka_za_period);

        public Spisanie97Scheta(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        /// <summary>
        /// The derived readings are computed on every access, not cached. Setting
        /// Korrektirovka_narabotki changes the next KorrektirovkaNarabotkiValue and
        /// KorrektirovkaNarabotkiSystem reads, and changing Vid_schetchika changes the next
        /// KorrektirovkaNarabotkiValue.
        /// </summary>
        public static IModelPropertyInfo Korrektirovka_narabotkiPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Korrektirovka_spisaniyaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Narabotka_na_nachalo_periodaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Summa_spisaniya_za_periodPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Narabotka_za_periodPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Spisanie_za_periodPropertyInfo { get; internal set; }
		#endregion

		#region Generated Properties

		/// <summary>
		/// PropertyName extends Ostatki.PropertyName, so filters can name both the inherited stored
		/// fields and these six through Spisanie97Scheta.PropertyName.
		/// </summary>
		public class PropertyName : Ostatki.PropertyName
		{
		    public const string Korrektirovka_narabotki = "Korrektirovka_narabotki";
		    public const string Korrektirovka_spisaniya = "Korrektirovka_spisaniya";
		    public const string Narabotka_na_nachalo_perioda = "Narabotka_na_nachalo_perioda";
		    public const string Summa_spisaniya_za_period = "Summa_spisaniya_za_period";
		    public const string Narabotka_za_period = "Narabotka_za_period";
		    public const string Spisanie_za_period = "Spisanie_za_period";
		}
        /// <summary>
        /// The derived properties receive this raw nullable value, and a null is passed unchanged
        /// to ValueHelper.GetValue and GetSystemValue. Those methods decide what a null produces.
        /// </summary>
        public decimal? Korrektirovka_narabotki
		{
			get { return (decimal?)this[Korrektirovka_narabotkiPropertyInfo]; }
			set { this[Korrektirovka_narabotkiPropertyInfo] = value; }
		}

		public decimal? Korrektirovka_spisaniya
		{
			get { return (decimal?)this[Korrektirovka_spisaniyaPropertyInfo]; }
			set { this[Korrektirovka_spisaniyaPropertyInfo] = value; }
		}

		public decimal? Narabotka_na_nachalo_perioda
		{
			get { return (decimal?)this[Narabotka_na_nachalo_periodaPropertyInfo]; }
			set { this[Narabotka_na_nachalo_periodaPropertyInfo] = value; }
		}

		public decimal? Summa_spisaniya_za_period
		{
			get { return (decimal?)this[Summa_spisaniya_za_periodPropertyInfo]; }
			set { this[Summa_spisaniya_za_periodPropertyInfo] = value; }
		}

		/// <summary>
		/// Only this field and Korrektirovka_narabotki have IValue and system-decimal counterparts;
		/// Narabotka_na_nachalo_perioda, for example, has neither.
		/// </summary>
		public decimal? Narabotka_za_period
		{
			get { return (decimal?)this[Narabotka_za_periodPropertyInfo]; }
			set { this[Narabotka_za_periodPropertyInfo] = value; }
		}

		public decimal? Spisanie_za_period
		{
			get { return (decimal?)this[Spisanie_za_periodPropertyInfo]; }
			set { this[Spisanie_za_periodPropertyInfo] = value; }
		}
		#endregion
		#endregion
	}
}
