/*
 * Typed wrapper over a BaseEntity record with five properties. Each property reads or writes one
 * slot of the base indexer through a static IModelPropertyInfo key. It links a
 * Plan_Tipovoj_instrument to a Tipovoj_nabor_rabot and keeps an integer quantity. Getters cast the
 * stored object: null comes back as null, and an object of the wrong type throws
 * InvalidCastException.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.Documents;
    using Dalritor.Toir.Entities.Planning;

    public class Plan_Tipovoj_perechenj_potrebnostej_v_instrumentah : BaseEntity
    {
        public class PropertyName
        {
            public const string Tipovoj_instrument = "Tipovoj_instrument";
            /// <summary>
            /// The key is Tipovoe_kolichestvo, which differs from the property name Kolichestvo.
            /// </summary>
            public const string Kolichestvo = "Tipovoe_kolichestvo";
            public const string Edinica_izmereniya = "Edinica_izmereniya";
            public const string Kommentarij = "Kommentarij";
            public const string Tipovoj_nabor_rabot = "Tipovoj_nabor_rabot";
        }

        /// <summary>
        /// Entity type name, unrelated in form to the class name.
        /// </summary>
        public const string Type = "Tipovaya_potrebnostj_v_instrumentah";

        /// <summary>
        /// Only a Plan_Tipovoj_instrument, or null, can be set or read back.
        /// </summary>
        public Plan_Tipovoj_instrument Tipovoj_instrument
        {
            get
            {
                return (Plan_Tipovoj_instrument)this[Tipovoj_instrumentPropertyInfo];
            }
            set
            {
                this[Tipovoj_instrumentPropertyInfo] = value;
            }
        }

        /// <summary>
        /// int? here, while the GSM and material lists use decimal?. A stored boxed decimal 2.5m
        /// would throw on read.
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
        /// Any IEntity is accepted.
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
        /// Only code in this assembly can set these. Each one is shared by all instances, and the
        /// accessors read it at the moment they are called.
        /// </summary>
        public static IModelPropertyInfo Tipovoj_instrumentPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Edinica_izmereniyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tipovoj_nabor_rabotPropertyInfo { get; internal set; }


        /// <summary>
        /// Passes its arguments to BaseEntity unchanged.
        /// </summary>
        public Plan_Tipovoj_perechenj_potrebnostej_v_instrumentah(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }
    }
}
