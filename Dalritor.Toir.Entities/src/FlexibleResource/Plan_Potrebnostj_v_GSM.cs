/*
 * Describes one requirement record whose properties are a standard object reference (GSM), a
 * decimal quantity, a comment, a unit entity and a link to a Lyuboe_sobitie_VS. Each property
 * reads and writes through the base entity's indexer, keyed by a static IModelPropertyInfo
 * descriptor. The descriptors have internal setters, so they are assigned from inside the
 * assembly, and the accessors depend on that having happened before any value is read or written.
 * The nested PropertyName class keeps the matching string names for code that refers to a property
 * by name.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Класс реализует сущность "Потребность в ГСМ".
    /// </summary>
    public class Plan_Potrebnostj_v_GSM : BaseEntity
    {
        #region Type Const
        /// <summary>
        /// Имя типа сущности
        /// </summary>
        public const string Type = "Potrebnostj_v_GSM";
        #endregion

        #region PropertyInfo

        /// <summary>
        /// ГСМ
        /// </summary>
        public static IModelPropertyInfo GSMPropertyInfo { get; internal set; }

        /// <summary>
        /// Количество
        /// </summary>
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }

        /// <summary>
        /// Комментарий
        /// </summary>
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }

        /// <summary>
        /// Единица измерения
        /// </summary>
        public static IModelPropertyInfo Edinica_izmereniyaPropertyInfo { get; internal set; }

        /// <summary>
        /// Набор работ
        /// </summary>
        public static IModelPropertyInfo Nabor_rabotPropertyInfo { get; internal set; }

        #endregion PropertyInfo

        #region PropertyValue

        /// <summary>
        /// ГСМ
        /// </summary>
        public BaseStandardToirObject GSM
        {
            // The value is read from base storage under GSMPropertyInfo and cast to
            // BaseStandardToirObject; null passes through as null, while a stored object of
            // another type makes the cast throw InvalidCastException.
            get { return (BaseStandardToirObject)this[GSMPropertyInfo]; }
            set { this[GSMPropertyInfo] = value; }
        }

        /// <summary>
        /// Количество
        /// </summary>
        public decimal? Kolichestvo
        {
            // Unboxing to decimal? succeeds only for a boxed decimal or null, so a quantity stored
            // as another numeric type, such as a boxed int, throws InvalidCastException here.
            get { return (decimal?)this[KolichestvoPropertyInfo]; }
            set { this[KolichestvoPropertyInfo] = value; }
        }

        /// <summary>
        /// Комментарий
        /// </summary>
        public string Kommentarij
        {
            get { return (string)this[KommentarijPropertyInfo]; }
            set { this[KommentarijPropertyInfo] = value; }
        }

        /// <summary>
        /// Единица измерения
        /// </summary>
        public IEntity Edinica_izmereniya
        {
            get
            {
                // Typed only as IEntity, so any entity can be stored as the unit; callers that
                // need a concrete type must cast it themselves.
                return (IEntity)this[Edinica_izmereniyaPropertyInfo];
            }
            set { this[Edinica_izmereniyaPropertyInfo] = value; }
        }

        /// <summary>
        /// Набор работ
        /// </summary>
        public Lyuboe_sobitie_VS Nabor_rabot
        {
            // Links the requirement to a Lyuboe_sobitie_VS; this setter adds no checks of its own
            // and stores the reference as given.
            get { return (Lyuboe_sobitie_VS)this[Nabor_rabotPropertyInfo]; }
            set { this[Nabor_rabotPropertyInfo] = value; }
        }

        #endregion PropertyValue

        #region ElementNames

        /// <summary>
        /// Содержит имена свойств по умолчанию.
        /// </summary>
        public class PropertyName
        {
            /// <summary>
            /// String names of the five properties, kept apart from the descriptors; code that
            /// names a property as text, as filter expressions do, should use these constants.
            /// </summary>
            public const string GSM = "GSM";

            public const string Kolichestvo = "Kolichestvo";

            public const string Kommentarij = "Kommentarij";

            public const string Edinica_izmereniya = "Edinica_izmereniya";

            public const string Nabor_rabot = "Nabor_rabot";
        }

        #endregion ElementNames

        #region CTOR

        /// <summary>
        /// Passes the entity type and manager straight to BaseEntity; no property is given a value
        /// here.
        /// </summary>
        public Plan_Potrebnostj_v_GSM(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }

        #endregion CTOR
    }
}
