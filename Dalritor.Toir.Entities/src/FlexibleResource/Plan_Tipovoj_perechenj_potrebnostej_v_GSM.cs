/*
 * Typed wrapper over a BaseEntity record with five properties. Each property reads or writes one
 * indexer slot keyed by a static IModelPropertyInfo. The quantity is a decimal, and the record
 * links to a Tipovoj_nabor_rabot and to a BaseStandardToirObject. A getter unboxes or casts the
 * stored object, so null reads back as null and a mismatched type throws InvalidCastException.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.Documents;
    using Dalritor.Toir.Entities.Planning;
    using Dalritor.Toir.Entities.ToirObjectStructure;

    public class Plan_Tipovoj_perechenj_potrebnostej_v_GSM : BaseEntity
    {
        public class PropertyName
        {
            /// <summary>
            /// The key string is Tipovoe_kolichestvo, not the property name Kolichestvo. Anything
            /// that looks the value up by name must use this constant.
            /// </summary>
            public const string Kolichestvo = "Tipovoe_kolichestvo";

            public const string Tipovoj_GSM = "Tipovoj_GSM";

            public const string Edinica_izmereniya = "Edinica_izmereniya";

            public const string Kommentarij = "Kommentarij";

            public const string Tipovoj_nabor_rabot = "Tipovoj_nabor_rabot";
        }

        /// <summary>
        /// Entity type name. It does not match the class name.
        /// </summary>
        public const string Type = "Tipovaya_potrebnostj_v_GSM";

        /// <summary>
        /// Decimal, so fractional amounts such as 1.5 fit. A boxed int stored in this slot would
        /// throw on read.
        /// </summary>
        public decimal? Kolichestvo
        {
            get
            {
                return (decimal?)this[KolichestvoPropertyInfo];
            }
            set
            {
                this[KolichestvoPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Accepts any BaseStandardToirObject.
        /// </summary>
        public BaseStandardToirObject Tipovoj_GSM
        {
            get
            {
                return (BaseStandardToirObject)this[Tipovoj_GSMPropertyInfo];
            }
            set
            {
                this[Tipovoj_GSMPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Typed only as IEntity, so no particular entity kind is enforced here.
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

        /// <summary>
        /// The property shares its name with its own type, so inside this class the name refers to
        /// the property.
        /// </summary>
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
        /// Settable only inside this assembly. They are static, so one assignment serves every
        /// instance.
        /// </summary>
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tipovoj_GSMPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Edinica_izmereniyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tipovoj_nabor_rabotPropertyInfo { get; internal set; }


        /// <summary>
        /// Forwards both arguments to BaseEntity and does no other setup.
        /// </summary>
        public Plan_Tipovoj_perechenj_potrebnostej_v_GSM(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }
    }
}
