/*
 * Typed wrapper over a BaseEntity record with five properties. Each property is stored in one
 * base-indexer slot keyed by a static IModelPropertyInfo. It links a BaseStandardToirObject to a
 * Tipovoj_nabor_rabot and keeps an integer quantity, a unit entity and a comment. Getters cast the
 * stored object: null returns null, and a wrong type throws InvalidCastException.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.Documents;
    using Dalritor.Toir.Entities.Planning;
    using Dalritor.Toir.Entities.ToirObjectStructure;

    public class Plan_Tipovoj_perechenj_potrebnostej_v_zapchastyah : BaseEntity
    {
        public class PropertyName
        {
            public const string Tipovaya_zapchastj = "Tipovaya_zapchastj";
            /// <summary>
            /// The key is Tipovoe_kolichestvo, not the property name.
            /// </summary>
            public const string Kolichestvo = "Tipovoe_kolichestvo";
            public const string Edinica_izmereniya = "Edinica_izmereniya";
            public const string Kommentarij = "Kommentarij";
            public const string Tipovoj_nabor_rabot = "Tipovoj_nabor_rabot";
        }

        /// <summary>
        /// Entity type name, distinct in form from the class name.
        /// </summary>
        public const string Type = "Tipovaya_potrebnostj_v_zapchastyah";

        /// <summary>
        /// Any BaseStandardToirObject is accepted, the same base type used for Zapchastj and
        /// Tipovoj_GSM.
        /// </summary>
        public BaseStandardToirObject Tipovaya_zapchastj
        {
            get
            {
                return (BaseStandardToirObject)this[Tipovaya_zapchastjPropertyInfo];
            }
            set
            {
                this[Tipovaya_zapchastjPropertyInfo] = value;
            }
        }

        /// <summary>
        /// int?, like Plan_Potrebnostj_v_zapchastyah.Kolichestvo. A boxed decimal in this slot
        /// throws on read.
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
        /// Typed only as IEntity.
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

        public Tipovoj_nabor_rabot Tipovoj_nabor_rabot
        {
            get
            {
                return (Tipovoj_nabor_rabot)this[Tipovoj_nabor_rabotPropertyInfo];
            }
            set
            {
                this[Tipovoj_nabor_rabotPropertyInfo] = value;
            }
        }
        

        /// <summary>
        /// Settable only within this assembly and shared by all instances. The accessors depend on
        /// these being assigned before use.
        /// </summary>
        public static IModelPropertyInfo Tipovaya_zapchastjPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Edinica_izmereniyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tipovoj_nabor_rabotPropertyInfo { get; internal set; }


        /// <summary>
        /// Forwards its arguments to BaseEntity and does nothing else.
        /// </summary>
        public Plan_Tipovoj_perechenj_potrebnostej_v_zapchastyah(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }
    }
}
