/*
 * Typed wrapper over a BaseEntity record. Each public property reads or writes one stored value
 * through the base indexer, keyed by a static IModelPropertyInfo that every instance shares.
 * Getters cast the stored object to the declared type: null reads back as null, but a reference of
 * another type, or a boxed value of another numeric type, throws InvalidCastException on read.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;

    public class Plan_Potrebnostj_v_trudovih_resursah : BaseEntity
    {
        /// <summary>
        /// String keys for the five properties. Each one equals its C# property name here, and no
        /// member of this class reads them.
        /// </summary>
        public class PropertyName
        {
            public const string Trudovoj_resurs = "Trudovoj_resurs";

            public const string Kommentarij = "Kommentarij";

            public const string Normochasi = "Normochasi";

            public const string Kolichestvo = "Kolichestvo";

            public const string Nabor_rabot = "Nabor_rabot";
        }

        /// <summary>
        /// Entity type name. It drops the Plan_ prefix of the class name, so it cannot be built
        /// from the class name.
        /// </summary>
        public const string Type = "Potrebnostj_v_trudovih_resursah";

        public Plan_Tipovoj_trudovoj_resurs Trudovoj_resurs
        {
            get
            {
                return (Plan_Tipovoj_trudovoj_resurs)this[Trudovoj_resursPropertyInfo];
            }
            set
            {
                this[Trudovoj_resursPropertyInfo] = value;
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
        /// Holds a decimal, unlike the int? Kolichestvo below. A stored boxed int 8 would make this
        /// getter throw, because unboxing needs the exact type.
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
        /// Only code inside this assembly can assign these. The accessors read them on every call,
        /// so each must be set before an instance property is used.
        /// </summary>
        public static IModelPropertyInfo Trudovoj_resursPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo NormochasiPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Nabor_rabotPropertyInfo { get; internal set; }


        /// <summary>
        /// Passes both arguments to BaseEntity unchanged and adds no setup of its own.
        /// </summary>
        public Plan_Potrebnostj_v_trudovih_resursah(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }


    }
}
