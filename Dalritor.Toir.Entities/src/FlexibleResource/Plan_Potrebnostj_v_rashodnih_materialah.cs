/*
 * Describes one requirement record whose properties are a decimal quantity, a
 * Plan_Tipovoj_rashodnij_material reference, a comment, a unit entity and a link to a
 * Lyuboe_sobitie_VS. Each property reads and writes through the base entity's indexer, keyed by a
 * static IModelPropertyInfo descriptor. The descriptors have internal setters, so they are
 * assigned from inside the assembly, and the accessors rely on that having happened before use.
 * The nested PropertyName class holds the string names used when a property is referenced as text.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Класс реализует сущность Потребность в материалах заданного типа.
    /// </summary>
    public class Plan_Potrebnostj_v_rashodnih_materialah : BaseEntity
    {
        #region Type Const
        /// <summary>
        /// Имя типа сущности
        /// </summary>
        public const string Type = "Potrebnostj_v_rashodnih_materialah";
        #endregion

        #region PropertyInfo

        /// <summary>
        /// Количество
        /// </summary>
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }

        /// <summary>
        /// Материал
        /// </summary>
        public static IModelPropertyInfo MaterialPropertyInfo { get; internal set; }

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
        public decimal? Kolichestvo
        {
            // Unboxing to decimal? succeeds only for a boxed decimal or null, so a quantity stored
            // as a boxed int or double throws InvalidCastException.
            get { return (decimal?)this[KolichestvoPropertyInfo]; }
            set { this[KolichestvoPropertyInfo] = value; }
        }

        /// <summary>
        /// Материал
        /// </summary>
        public Plan_Tipovoj_rashodnij_material Material
        {
            // Cast to Plan_Tipovoj_rashodnij_material on read; null passes through, and a stored
            // entity of another type throws InvalidCastException.
            get { return (Plan_Tipovoj_rashodnij_material)this[MaterialPropertyInfo]; }
            set { this[MaterialPropertyInfo] = value; }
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
            // Typed only as IEntity, so any entity can be stored as the unit; callers must cast it
            // for a concrete type.
            get { return (IEntity)this[Edinica_izmereniyaPropertyInfo]; }
            set { this[Edinica_izmereniyaPropertyInfo] = value; }
        }

        /// <summary>
        /// Work set this requirement belongs to, stored under Nabor_rabotPropertyInfo and cast to
        /// Lyuboe_sobitie_VS on read.
        /// </summary>
        public Lyuboe_sobitie_VS Nabor_rabot
        {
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
            /// String names of the five properties; they are separate from the descriptors, so text
            /// references to a property should use these constants.
            /// </summary>
            public const string Kolichestvo = "Kolichestvo";

            public const string Material = "Material";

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
        public Plan_Potrebnostj_v_rashodnih_materialah(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }
        
        #endregion CTOR
    }
}
