/*
 * Exposes one historical record of counter values as a typed entity over the generic property
 * storage of its base class, and adapts it to the counter-total, calculated-total and
 * unique-identifier interfaces. Every typed property reads and writes the base indexer through a
 * static model descriptor, so the accessors depend on those descriptors having been assigned from
 * within this assembly. The interface members are read-only views. Totals and remainders pair a
 * stored nullable decimal with the record's own Schetchik through ValueHelper.GetValue, while the
 * counter, flight, detail and resources are returned as stored. A missing date is reported as the
 * platform's minimum date rather than null.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Interfaces.Helpers;
using Dalritor.Core.Helpers;
namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Архивные данные.
    /// </summary>
    public class DannieIstoricheskie : BaseEntity, ICalculatedCounterTotalValue, ICounterTotalValue, IUniqueIdentifiable
    {
        #region Public constants
        /// <summary>
        /// Строковое значение, хранящее идентификатор сущности "Dannie_istoricheskie" в БД.
        /// </summary>
        public new const string Type = "Dannie_istoricheskie";

        /// <summary>
        /// Model property names as string constants, one per stored property, for code that
        /// addresses properties by name rather than through the typed accessors; each value equals
        /// the name of the matching C# property below.
        /// </summary>
        public class PropertyName
        {
            public const string Data = "Data";
            public const string Narabotka_Garantiya = "Narabotka_Garantiya";
            public const string Narabotka_PPR = "Narabotka_PPR";
            public const string Narabotka_SNE = "Narabotka_SNE";
            public const string Ostatok_PPR = "Ostatok_PPR";
            public const string Ostatok_SNE = "Ostatok_SNE";
            public const string Ostatok_Garantiya = "Ostatok_Garantiya";
            public const string Realjnij_AiKI = "Realjnij_AiKI";
            public const string Schetchik = "Schetchik";
            public const string Rejs = "Rejs";
            public const string Resurs_Naznachennij = "Resurs_Naznachennij";
            public const string Narabotka = "Narabotka";
            public const string Resurs_Mezhremontnij = "Resurs_Mezhremontnij";
            public const string Resurs_Do_1_remonta = "Resurs_Do_1_remonta";
            public const string Resurs_Garantiya = "Resurs_Garantiya";
        }
        #endregion

        #region Public / protected methods and operators
        /// <inheritdoc />
        public IUniqueIdentifier Uid
        {
            get
            {
                // Exposes the base entity's UID under the interface name, with no conversion in
                // this class.
                return UID;
            }
        }

        /// <inheritdoc />
        public ICounter Counter
        {
            // The counter is the same Schetchik reference that every total and remainder below is
            // paired with, and a null Schetchik is returned as null.
            get { return Schetchik; }
        }

        /// <inheritdoc />
        public IDetail Detail
        {
            // The implicit conversion from BaseRealToirObject to IDetail compiles, so the stored
            // real object is handed out directly as the detail.
            get { return Realjnij_AiKI; }
        }

        /// <inheritdoc />
        public DateTime DateTime
        {
            // Callers of the interface get a non-nullable date, so when Data is null they receive
            // the platform minimum date and must treat that value, not null, as having no date.
            get { return Data ?? DateTimeHelper.MinimumDateTimeInDalritor; }
        }

        /// <inheritdoc />
        public IValue TotalSne
        {
            get
            {
                // Builds the interface value from the stored SNE figure and the counter as it is
                // at read time, so reassigning Schetchik pairs the same stored number with the new
                // counter. There is no setter here, unlike the writable totals on the manual-data
                // entity.
                return ValueHelper.GetValue(Narabotka_SNE, Schetchik);
            }
        }

        /// <inheritdoc />
        public IValue TotalPpr
        {
            get
            {
                // Same pairing as TotalSne, using the PPR figure.
                return ValueHelper.GetValue(Narabotka_PPR, Schetchik);
            }
        }

        /// <inheritdoc />
        public IValue TotalGuarantee
        {
            get
            {
                // Same pairing, using the guarantee figure.
                return ValueHelper.GetValue(Narabotka_Garantiya, Schetchik);
            }
        }

        /// <inheritdoc />
        public IValue RemainderSne
        {
            // Remainders follow the pattern of the totals: the stored decimal, possibly null, is
            // passed to ValueHelper together with the counter, and what a null value yields is
            // decided by that helper.
            get { return ValueHelper.GetValue(Ostatok_SNE, Schetchik); }
        }

        /// <inheritdoc />
        public IValue RemainderPpr
        {
            get { return ValueHelper.GetValue(Ostatok_PPR, Schetchik); }
        }

        /// <inheritdoc />
        public IValue RemainderGuarantee
        {
            get { return ValueHelper.GetValue(Ostatok_Garantiya, Schetchik); }
        }

        /// <inheritdoc />
        public IFlight Flight
        {
            // The flight, resource and detail members return the stored references directly, with
            // no lookup in this class.
            get { return Rejs; }
        }

        /// <inheritdoc />
        public IResource ResourceAssigned
        {
            get { return Resurs_Naznachennij; }
        }

        /// <inheritdoc />
        public IResource ResourceBeforeFirstRepair
        {
            get { return Resurs_Do_1_remonta; }
        }

        /// <inheritdoc />
        public IResource ResourceBetweenRepair
        {
            get { return Resurs_Mezhremontnij; }
        }

        /// <inheritdoc />
        public IResource ResourceGuarantee
        {
            get { return Resurs_Garantiya; }
        }

        /// <inheritdoc />
        public IValue Increment
        {
            get
            {
                // Increment is built from Narabotka rather than from one of the Narabotka_*
                // totals, using the same counter pairing.
                return ValueHelper.GetValue(Narabotka, Schetchik);
            }
        }
        #endregion
        #region Constructor.
        /// <inheritdoc />
        public DannieIstoricheskie(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }
        #endregion
        #region Child class.
        #endregion
        #region Model
        /// <summary>
        /// Static descriptors shared by all instances. The internal setters limit assignment to
        /// this assembly, and each typed property below passes its descriptor to the base indexer
        /// as the storage key.
        /// </summary>
        public static IModelPropertyInfo DataPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_GarantiyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_PPRPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_SNEPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Ostatok_PPRPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Ostatok_SNEPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Ostatok_GarantiyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Realjnij_AiKIPropertyInfo { get; internal set; }
        public static IModelPropertyInfo SchetchikPropertyInfo { get; internal set; }
        public static IModelPropertyInfo RejsPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Resurs_NaznachennijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo NarabotkaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Resurs_MezhremontnijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Resurs_Do_1_remontaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Resurs_GarantiyaPropertyInfo { get; internal set; }


        /// <summary>
        /// Дата создания записи. Значение свойства заполняется автоматически.
        /// </summary>
        public DateTime? Data
        {
            // The indexer returns an object. The cast to DateTime? succeeds for a boxed DateTime
            // or null and throws InvalidCastException for any other stored type.
            get { return (DateTime?)this[DataPropertyInfo]; }
            set { this[DataPropertyInfo] = value; }
        }
        /// <summary>
        /// Наработка объекта на начало эксплуатации
        /// </summary>
        public decimal? Narabotka_Garantiya
        {
            // Decimal fields unbox the same way: a boxed decimal or null is accepted, while any
            // other boxed numeric type, such as a double, throws.
            get { return (decimal?)this[Narabotka_GarantiyaPropertyInfo]; }
            set { this[Narabotka_GarantiyaPropertyInfo] = value; }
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
        /// Ресурс объекта на начало эксплуатации
        /// </summary>
        public decimal? Narabotka_SNE
        {
            get { return (decimal?)this[Narabotka_SNEPropertyInfo]; }
            set { this[Narabotka_SNEPropertyInfo] = value; }
        }
        /// <summary>
        /// Остаток до порового значения по наработке
        /// </summary>
        public decimal? Ostatok_PPR
        {
            get { return (decimal?)this[Ostatok_PPRPropertyInfo]; }
            set { this[Ostatok_PPRPropertyInfo] = value; }
        }
        /// <summary>
        /// Остаток ресурса до назначенного.
        /// </summary>
        public decimal? Ostatok_SNE
        {
            get { return (decimal?)this[Ostatok_SNEPropertyInfo]; }
            set { this[Ostatok_SNEPropertyInfo] = value; }
        }
        /// <summary>
        /// Остаток гарантийной наработки
        /// </summary>
        public decimal? Ostatok_Garantiya
        {
            get { return (decimal?)this[Ostatok_GarantiyaPropertyInfo]; }
            set { this[Ostatok_GarantiyaPropertyInfo] = value; }
        }
        /// <summary>
        /// Ссылка на реальный объект АиКИ. Значение свойства заполняется автоматически.
        /// </summary>
        public BaseRealToirObject Realjnij_AiKI
        {
            // Reference-typed properties use class casts, so an empty slot yields null and a slot
            // holding an unrelated type throws InvalidCastException.
            get { return (BaseRealToirObject)this[Realjnij_AiKIPropertyInfo]; }
            set { this[Realjnij_AiKIPropertyInfo] = value; }
        }
        /// <summary>
        /// Описание счетчиков, характеризующих наработки/ресурсы
        /// </summary>
        public Schetchik Schetchik
        {
            // Every total, remainder and increment getter reads Schetchik, so assigning it affects
            // all of them at once.
            get { return (Schetchik)this[SchetchikPropertyInfo]; }
            set { this[SchetchikPropertyInfo] = value; }
        }
        /// <summary>
        /// Рейс, благодаря которому сформирована запись
        /// </summary>
        public Rejs Rejs
        {
            get { return (Rejs)this[RejsPropertyInfo]; }
            set { this[RejsPropertyInfo] = value; }
        }
        /// <summary>
        /// Назначенный ресурс
        /// </summary>
        public Resurs Resurs_Naznachennij
        {
            get { return (Resurs)this[Resurs_NaznachennijPropertyInfo]; }
            set { this[Resurs_NaznachennijPropertyInfo] = value; }
        }
        /// <summary>
        /// Наработка
        /// </summary>
        public decimal? Narabotka
        {
            get { return (decimal?)this[NarabotkaPropertyInfo]; }
            set { this[NarabotkaPropertyInfo] = value; }
        }
        /// <summary>
        /// Межремонтный ресурс
        /// </summary>
        public Resurs Resurs_Mezhremontnij
        {
            get { return (Resurs)this[Resurs_MezhremontnijPropertyInfo]; }
            set { this[Resurs_MezhremontnijPropertyInfo] = value; }
        }
        /// <summary>
        /// Ресурс до первого ремонта
        /// </summary>
        public Resurs Resurs_Do_1_remonta
        {
            get { return (Resurs)this[Resurs_Do_1_remontaPropertyInfo]; }
            set { this[Resurs_Do_1_remontaPropertyInfo] = value; }
        }
        /// <summary>
        /// Гарантийный ресурс
        /// </summary>
        public Resurs Resurs_Garantiya
        {
            get { return (Resurs)this[Resurs_GarantiyaPropertyInfo]; }
            set { this[Resurs_GarantiyaPropertyInfo] = value; }
        }

        #endregion
    }
}
