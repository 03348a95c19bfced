/*
 * Holds manually entered counter totals for a real object as a typed entity over the base class's
 * property storage, and adapts it to the counter-total and unique-identifier interfaces. Unlike
 * the read-only totals on the historical record, the three Total members here are writable. Each
 * setter converts an IValue to a decimal with ValueHelper.ValueToDecimal and stores only that
 * number. Each getter rebuilds an IValue from the stored number and whatever Schetchik holds at
 * read time, so the counter has to be kept on Schetchik separately.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Произвольные данные.
    /// </summary>
    public class DannieRuchnie : BaseEntity, ICounterTotalValue, IUniqueIdentifiable
    {
        #region Public constants
        /// <summary>
        /// Строковое значение, хранящее идентификатор сущности "Dannie_ruchnie" в БД.
        /// </summary>
        public new const string Type = "Dannie_ruchnie";

        /// <summary>
        /// String names for addressing the stored properties; each matches the C# property of the
        /// same name below.
        /// </summary>
        public class PropertyName
        {
            public const string Data = "Data";
            public const string Narabotka_PPR = "Narabotka_PPR";
            public const string Narabotka_SNE = "Narabotka_SNE";
            public const string Narabotka_Garantiya = "Narabotka_Garantiya";
            public const string Realjnij_AiKI = "Realjnij_AiKI";
            public const string Kommentarij = "Kommentarij";
            public const string Schetchik = "Schetchik";
        }
        #endregion

        #region Public / protected methods and operators
        /// <inheritdoc />
        public ICounter Counter
        {
            get { return Schetchik; }
        }

        /// <inheritdoc />
        public IDetail Detail
        {
            get { return Realjnij_AiKI; }
        }

        /// <inheritdoc />
        public DateTime DateTime
        {
            // A null Data is reported as the platform minimum date, so interface callers never
            // receive null.
            get { return Data ?? Core.Helpers.DateTimeHelper.MinimumDateTimeInDalritor; }
        }

        /// <inheritdoc />
        public IValue TotalSne
        {
            get
            {
                return Toir.Interfaces.Helpers.ValueHelper.GetValue(Narabotka_SNE, Schetchik);
            }
            set
            {
                // Only the decimal survives the write, and nothing else the incoming value carries
                // is stored here. Reading TotalSne back therefore pairs that number with the
                // current Schetchik.
                Narabotka_SNE = Toir.Interfaces.Helpers.ValueHelper.ValueToDecimal(value);
            }
        }

        /// <inheritdoc />
        public IValue TotalPpr
        {
            get
            {
                return Toir.Interfaces.Helpers.ValueHelper.GetValue(Narabotka_PPR, Schetchik);
            }
            set
            {
                // Same conversion as TotalSne. For example, if a value is set and Schetchik is
                // then changed, the next read pairs the same decimal with the new counter.
                Narabotka_PPR = Toir.Interfaces.Helpers.ValueHelper.ValueToDecimal(value);
            }
        }

        /// <inheritdoc />
        public IValue TotalGuarantee
        {
            get
            {
                return Toir.Interfaces.Helpers.ValueHelper.GetValue(Narabotka_Garantiya, Schetchik);
            }
            set
            {
                Narabotka_Garantiya = Toir.Interfaces.Helpers.ValueHelper.ValueToDecimal(value);
            }
        }

        /// <inheritdoc />
        public IUniqueIdentifier Uid
        {
            // Passes through the base entity's UID.
            get { return UID; }
        }
        #endregion
        #region Constructor.
        /// <inheritdoc />
        public DannieRuchnie(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }
        #endregion
        #region Child class.
        #endregion
        #region Model
        /// <summary>
        /// Static storage keys shared by every instance and assigned from within this assembly
        /// through the internal setters; each typed accessor hands its key to the base indexer.
        /// </summary>
        public static IModelPropertyInfo DataPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_PPRPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_SNEPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_GarantiyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Realjnij_AiKIPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo SchetchikPropertyInfo { get; internal set; }


        /// <summary>
        /// Дата. Значение свойства заполняется автоматически.
        /// </summary>
        public System.DateTime? Data
        {
            // The nullable cast accepts a boxed value of exactly that type or null; any other
            // stored type throws InvalidCastException.
            get { return (System.DateTime?)this[DataPropertyInfo]; }
            set { this[DataPropertyInfo] = value; }
        }
        /// <summary>
        /// Наработка на начало эксплуатации.
        /// </summary>
        public decimal? Narabotka_PPR
        {
            get { return (decimal?)this[Narabotka_PPRPropertyInfo]; }
            set { this[Narabotka_PPRPropertyInfo] = value; }
        }
        /// <summary>
        /// Ресурс объекта на начало эксплуатации.
        /// </summary>
        public decimal? Narabotka_SNE
        {
            get { return (decimal?)this[Narabotka_SNEPropertyInfo]; }
            set { this[Narabotka_SNEPropertyInfo] = value; }
        }
        /// <summary>
        /// Наработка объекта на начало эксплуатации.
        /// </summary>
        public decimal? Narabotka_Garantiya
        {
            get { return (decimal?)this[Narabotka_GarantiyaPropertyInfo]; }
            set { this[Narabotka_GarantiyaPropertyInfo] = value; }
        }
        /// <summary>
        /// Ссылка на реальный объект АиКИ. Значение свойства заполняется автоматически.
        /// </summary>
        public Toir.Entities.ToirObjectStructure.BaseRealToirObject Realjnij_AiKI
        {
            get { return (Toir.Entities.ToirObjectStructure.BaseRealToirObject)this[Realjnij_AiKIPropertyInfo]; }
            set { this[Realjnij_AiKIPropertyInfo] = value; }
        }
        /// <summary>
        /// Free-text comment stored as a string. It has no interface counterpart, so only code that
        /// uses this class directly sees it.
        /// </summary>
        public string Kommentarij
        {
            get { return (string)this[KommentarijPropertyInfo]; }
            set { this[KommentarijPropertyInfo] = value; }
        }
        /// <summary>
        /// Описание счетчиков, характеризующих наработки/ресурсы.
        /// </summary>
        public Schetchik Schetchik
        {
            get { return (Schetchik)this[SchetchikPropertyInfo]; }
            set { this[SchetchikPropertyInfo] = value; }
        }

        #endregion
    }
}
