/*
 * Typed wrapper over a BaseEntity record with five properties. Each property reads or writes one
 * base-indexer slot through a static IModelPropertyInfo key. It pairs a
 * Plan_Tipovoj_trudovoj_resurs with a Tipovoj_nabor_rabot and keeps two numbers: decimal hours and
 * an integer count. Getters cast the stored object, so null returns null and a mismatched type
 * throws InvalidCastException.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.Planning;

    public class Plan_Tipovoj_perechenj_potrebnostej_v_trudovih_resursah : BaseEntity
    {
        public class PropertyName
        {
            /// <summary>
            /// Every key equals its property name. That includes Kolichestvo, whose key is not
            /// Tipovoe_kolichestvo as in the sibling typed lists.
            /// </summary>
            public const string Tipovoj_trudovoj_resurs = "Tipovoj_trudovoj_resurs";
            public const string Normochasi = "Normochasi";
            public const string Kommentarij = "Kommentarij";
            public const string Kolichestvo = "Kolichestvo";
            public const string Tipovoj_nabor_rabot = "Tipovoj_nabor_rabot";
        }

        /// <summary>
        /// Entity type name, not the class name.
        /// </summary>
        public const string Type = "Tipovaya_potrebnostj_v_trudovih_resursah";

        public Plan_Tipovoj_trudovoj_resurs Tipovoj_trudovoj_resurs
        {
            get
            {
                return (Plan_Tipovoj_trudovoj_resurs)this[Tipovoj_trudovoj_resursPropertyInfo];
            }
            set
            {
                this[Tipovoj_trudovoj_resursPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Decimal, while Kolichestvo below is int?. Each getter unboxes only its own exact type,
        /// so a boxed int in this slot throws.
        /// </summary>
        public decimal? Normochasi
        {
            get
            {
                return (decimal?)this[NormochasiPropertyInfo];
            }
            set
            {
                this[NormochasiPropertyInfo] = value;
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
        /// Integer count. A stored boxed decimal such as 3m throws here instead of converting to 3.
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
        /// The property name matches its type name, so within this class Tipovoj_nabor_rabot names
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
        /// Only code in this assembly can assign these. Each key is shared by every instance and is
        /// read on each accessor call.
        /// </summary>
        public static IModelPropertyInfo Tipovoj_trudovoj_resursPropertyInfo { get; internal set; }
        public static IModelPropertyInfo NormochasiPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tipovoj_nabor_rabotPropertyInfo { get; internal set; }


        /// <summary>
        /// Passes both arguments to BaseEntity unchanged.
        /// </summary>
        public Plan_Tipovoj_perechenj_potrebnostej_v_trudovih_resursah(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }
    }
}
