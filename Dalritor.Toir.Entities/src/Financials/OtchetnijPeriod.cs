/*
 * Represents one reporting period and derives its dates and state from stored fields. StartDate
 * comes from Data_nachala, and PeriodType is parsed from the Tip string. EndDate is computed from
 * those two and is not read from Data_okonchaniya. GetPreviousPeriod uses the same Tip and a
 * computed previous start date to query the entity manager for the neighbouring period.
 */
using System;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;

namespace Dalritor.Toir.Entities.Financials
{
    /// <summary>
    /// Отчетный период
    /// </summary>
    public class OtchetnijPeriod : BaseEntity
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Otchetnij_period";

        /// <summary>
        /// Тип периода
        /// </summary>
        public TimePeriodTypeEnum? PeriodType =>
            TimePeriodTypes.TryGetPeriod(Tip, out var periodType) ? periodType : default(TimePeriodTypeEnum?);

        /// <summary>
        /// Признак того, что период открыт
        /// </summary>
        public bool IsOpened => Stadiya == AccountingPeriodStagesData.GetDescription(AccountingPeriodStages.Open);

        /// <summary>
        /// Дата окончания периода
        /// </summary>
        public DateTime EndDate => PeriodType == null ? StartDate : TimePeriodTypes.GetEndDate(StartDate, PeriodType.Value);

        /// <summary>
        /// Дата начала периода
        /// </summary>
        public DateTime StartDate => Data_nachala ?? DateTimeHelper.MinimumDateTimeInDalritor;

        /// <summary>
        /// PeriodType.Value throws InvalidOperationException when Tip is not a recognised period
        /// type, so call this only on periods whose PeriodType is non-null. The previous start date
        /// comes out as a nullable value; when it is null, no query is made and null is returned.
        /// </summary>
        public OtchetnijPeriod GetPreviousPeriod()
        {
            TimePeriodTypes.GetPreviousPeriodDates(StartDate, PeriodType.Value, out var previousStartDate, out var unused);
            if (previousStartDate != null)
            {
                // The filter matches both the start date and the same Tip string, so a period of
                // another type that starts on that date is never returned.
                var filter = Expression.Equal(Expression.EntityProperty(PropertyName.Data_nachala), previousStartDate.Value);
                filter &= Expression.Equal(Expression.EntityProperty(PropertyName.Tip), Tip);
                var periods = EntityManager.GetEntities<OtchetnijPeriod>(filter).ToList();
                // When OnlyOne is false the method also returns null, so callers see the same null
                // as for a missing previous start date.
                if (periods.OnlyOne())
                    return periods[0];
            }

            return null;
        }

        public OtchetnijPeriod(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        public static IModelPropertyInfo Data_nachalaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo TipPropertyInfo { get; internal set; }

		public static IModelPropertyInfo StadiyaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Data_okonchaniyaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo GodPropertyInfo { get; internal set; }

		public static IModelPropertyInfo KvartalPropertyInfo { get; internal set; }
		#endregion

		#region Generated Properties

		public class PropertyName
		{
		    public const string Data_nachala = "Data_nachala";
		    public const string Tip = "Tip";
		    /// <summary>
		    /// IsOpened compares Stadiya by exact ordinal string equality to the description of
		    /// AccountingPeriodStages.Open. A null Stadiya, or any other text, gives false.
		    /// </summary>
		    public const string Stadiya = "Stadiya";
		    public const string Data_okonchaniya = "Data_okonchaniya";
		    public const string God = "God";
		    public const string Kvartal = "Kvartal";
		}
        /// <summary>
        /// When null, StartDate falls back to DateTimeHelper.MinimumDateTimeInDalritor, and
        /// GetPreviousPeriod searches back from that date.
        /// </summary>
        public DateTime? Data_nachala
		{
			get { return (DateTime?)this[Data_nachalaPropertyInfo]; }
			set { this[Data_nachalaPropertyInfo] = value; }
		}

		public string Tip
		{
			get { return (string)this[TipPropertyInfo]; }
			set { this[TipPropertyInfo] = value; }
		}

		public string Stadiya
		{
			get { return (string)this[StadiyaPropertyInfo]; }
			set { this[StadiyaPropertyInfo] = value; }
		}

		/// <summary>
		/// This value is stored independently and EndDate never reads it, so it and EndDate can
		/// disagree if either is changed on its own.
		/// </summary>
		public DateTime? Data_okonchaniya
		{
			get { return (DateTime?)this[Data_okonchaniyaPropertyInfo]; }
			set { this[Data_okonchaniyaPropertyInfo] = value; }
		}

		public string God
		{
			get { return (string)this[GodPropertyInfo]; }
			set { this[GodPropertyInfo] = value; }
		}

		public string Kvartal
		{
			get { return (string)this[KvartalPropertyInfo]; }
			set { this[KvartalPropertyInfo] = value; }
		}
		#endregion
		#endregion
	}
}
