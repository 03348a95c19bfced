/*
 * Typed wrapper over a BaseEntity record. Its five properties each read or write one slot of the
 * base indexer, keyed by a static IModelPropertyInfo shared across all instances. A getter casts
 * whatever object is stored. Null passes through, while an object of the wrong type throws
 * InvalidCastException when read, not when written through the base indexer.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.ToirObjectStructure;

    public class Plan_Potrebnostj_v_zapchastyah : BaseEntity
    {
        /// <summary>
        /// Keys match the property names one to one. The class's own accessors use the PropertyInfo
        /// statics, not these strings.
        /// </summary>
        public class PropertyName
        {
            public const string Kolichestvo = "Kolichestvo";

            public const string Zapchastj = "Zapchastj";

            public const string Kommentarij = "Kommentarij";

            public const string Edinica_izmereniya = "Edinica_izmereniya";

            public const string Nabor_rabot = "Nabor_rabot";
        }

        /// <summary>
        /// Entity type name, without the class's Plan_ prefix.
        /// </summary>
        public const string Type = "Potrebnostj_v_zapchastyah";

        /// <summary>
        /// Unboxes to int?, so a stored boxed decimal such as 2.0m throws on read rather than being
        /// converted.
        /// </summary>
        public int? Kolichestvo
        {
            get
            {
                return (int?)this[KolichestvoPropertyInfo];
            }
            set
            {
                this[KolichestvoPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Accepts any BaseStandardToirObject. No narrower kind of object is checked here.
        /// </summary>
        public BaseStandardToirObject Zapchastj
        {
            get
            {
                return (BaseStandardToirObject)this[ZapchastjPropertyInfo];
            }
            set
            {
                this[ZapchastjPropertyInfo] = value;
            }
        }

        public string Kommentarij
        {
            get
            {
                return (string)this[KommentarijPropertyInfo];
            }
            set
            {
                this[KommentarijPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Typed only as IEntity, so any entity can be set here.
        /// </summary>
        public IEntity Edinica_izmereniya
        {
            get
            {
                return (IEntity)this[Edinica_izmereniyaPropertyInfo];
            }
            set
            {
                this[Edinica_izmereniyaPropertyInfo] = value;
            }
        }

        public Lyuboe_sobitie_VS Nabor_rabot
        {
            get
            {
                return (Lyuboe_sobitie_VS)this[Nabor_rabotPropertyInfo];
            }
            set
            {
                this[Nabor_rabotPropertyInfo] = value;
            }
        }


        /// <summary>
        /// Static and settable only within this assembly. All instances share one key per property,
        /// and that key has to be assigned before the accessors are used.
        /// </summary>
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ZapchastjPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Edinica_izmereniyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Nabor_rabotPropertyInfo { get; internal set; }


        /// <summary>
        /// Forwards its arguments to BaseEntity and does nothing else.
        /// </summary>
        public Plan_Potrebnostj_v_zapchastyah(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }
    }
}
