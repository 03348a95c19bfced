using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Helpers;
using Dalritor.Toir.Interfaces.Planning;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Тип, отражающий нерабочие дни для расчетов при планировании.
    /// Применяется ПО при планировании, в расчетах нерабочие дни обрабатываются отдельно.
    /// </summary>
    public class PlanNerabochijDenj : BaseEntity, IHoliday
    {
        #region PropertyInfo

        /// <summary>
        /// Флаг нерабочего дня
        /// </summary>
        public static IModelPropertyInfo NerabochijPropertyInfo { get; internal set; }

        /// <summary>
        /// Дата нерабочего дня
        /// </summary>
        public static IModelPropertyInfo DataPropertyInfo { get; internal set; }

        /// <summary>
        /// Комментарий к нерабочему дню
        /// </summary>
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }

        #endregion Interfaces PropertyInfo

        #region PropertyValue

        /// <summary>
        /// Флаг нерабочего дня
        /// </summary>
        public bool? Nerabochij
        {
            // Date does not consult this flag, so a record with Nerabochij false or null still
            // reports its date through IHoliday.
            get { return (bool?)this[NerabochijPropertyInfo]; }
            set { this[NerabochijPropertyInfo] = value; }
        }

        /// <summary>
        /// Дата нерабочего дня
        /// </summary>
        public DateTime? Data
        {
            // When Data is unset, IHoliday.Date returns DateTimeHelper.MinimumDateTimeInDalritor
            // instead of throwing. Planning code therefore sees that minimum date for undated
            // records.
            get { return (DateTime?)this[DataPropertyInfo]; }
            set { this[DataPropertyInfo] = value; }
        }

        /// <summary>
        /// Комментарий к нерабочему дню
        /// </summary>
        public string Kommentarij
        {
            get { return (string)this[KommentarijPropertyInfo]; }
            set { this[KommentarijPropertyInfo] = value; }
        }

        #endregion PropertyValue

        #region ElementNames

        /// <summary>
        /// Содержит имена свойств по умолчанию.
        /// </summary>
        public class PropertyName
        {
            /// <summary>
            /// These are the model names of the properties, and unlike the other entity types here
            /// this class does not derive from a base PropertyName.
            /// </summary>
            public const string Nerabochij = "Nerabochij";
            public const string Data = "Data";
            public const string Kommentarij = "Kommentarij";
        }

        #endregion ElementNames

        #region Type Const

        /// <summary>
        /// Имя типа сущности
        /// </summary>
        public const string Type = "Nerabochij_denj" ;

        #endregion Type Const

        #region Properties
        /// <summary>
        /// Дата праздника.
        /// </summary>
        public DateTime Date => Data ?? DateTimeHelper.MinimumDateTimeInDalritor;

        #endregion

        #region Ctor

        /// <inheritdoc />
        public PlanNerabochijDenj(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }

        #endregion Ctor
    }
}
