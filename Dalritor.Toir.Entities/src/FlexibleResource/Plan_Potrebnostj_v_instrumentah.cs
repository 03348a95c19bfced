/*
 * Describes one requirement record whose properties are a whole-number quantity, a
 * Plan_Tipovoj_instrument reference, a comment, a unit entity and a link to a Lyuboe_sobitie_VS.
 * Every property reads and writes through the base entity's indexer, keyed by a static
 * IModelPropertyInfo descriptor. The descriptors have internal setters, so they are assigned from
 * inside the assembly, and the accessors rely on that having happened first. The nested
 * PropertyName class holds the string names used when a property is referenced as text.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Класс реализует сущность Потребность в инструменте заданного типа
    /// </summary> 
    public class Plan_Potrebnostj_v_instrumentah : BaseEntity
    {
        #region Type Const
        /// <summary>
        /// Имя типа сущности
        /// </summary>
        public const string Type = "Potrebnostj_v_instrumentah";
        #endregion

        #region PropertyInfo

        /// <summary>
        /// Количество
        /// </summary>
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }

        /// <summary>
        /// Инструмент
        /// </summary>
        public static IModelPropertyInfo InstrumentPropertyInfo { get; internal set; }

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
        /// Количество
        /// </summary>
        public int? Kolichestvo
        {
            // The quantity is an int?, so unboxing succeeds only for a boxed int or null; a stored
            // decimal or long throws InvalidCastException here.
            get { return (int?)this[KolichestvoPropertyInfo]; }
            set { this[KolichestvoPropertyInfo] = value; }
        }

        /// <summary>
        /// Инструмент
        /// </summary> 
        public Plan_Tipovoj_instrument Instrument
        {
            // Cast to Plan_Tipovoj_instrument on read; null gives null, and a stored entity of an
            // unrelated type throws InvalidCastException.
            get { return (Plan_Tipovoj_instrument)this[InstrumentPropertyInfo]; }
            set { this[InstrumentPropertyInfo] = value; }
        }

        /// <summary>
        /// Комментарий
        /// </summary>
        public string Kommentarij
        {
            // Free text; the getter returns null when no comment is stored.
            get { return (string)this[KommentarijPropertyInfo]; }
            set { this[KommentarijPropertyInfo] = value; }
        }

        /// <summary>
        /// Единица измерения
        /// </summary>
        public IEntity Edinica_izmereniya
        {
            // Typed only as IEntity, so any entity can be stored as the unit, and callers must
            // cast it for a concrete type.
            get { return (IEntity)this[Edinica_izmereniyaPropertyInfo]; }
            set { this[Edinica_izmereniyaPropertyInfo] = value; }
        }

        /// <summary>
        /// Набор работ
        /// </summary> 
        public Lyuboe_sobitie_VS Nabor_rabot
        {
            // Links the requirement to a Lyuboe_sobitie_VS; the setter adds no checks of its own.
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
            /// String names of the five properties; they are separate from the descriptors, so code
            /// referring to a property as text should use these constants.
            /// </summary>
            public const string Kolichestvo = "Kolichestvo";

            public const string Instrument = "Instrument";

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
        public Plan_Potrebnostj_v_instrumentah(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }
        
        #endregion CTOR
    }
}
