/*
 * Typed wrapper over a BaseEntity record with five properties, each backed by one base-indexer
 * slot keyed by a static IModelPropertyInfo. It ties a Plan_Tipovoj_rashodnij_material to a
 * Tipovoj_nabor_rabot with a decimal quantity, a unit entity and a comment. Each getter casts the
 * stored object. Null passes through, and a mismatched type throws InvalidCastException on read.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.Documents;
    using Dalritor.Toir.Entities.Planning;

    public class Plan_Tipovoj_perechenj_potrebnostej_v_rashodnih_materialah : BaseEntity
    {
        public class PropertyName
        {
            public const string Tipovoj_rashodnij_material = "Tipovoj_rashodnij_material";
            /// <summary>
            /// The key is Tipovoe_kolichestvo, not Kolichestvo. Lookups by string must use this
            /// constant.
            /// </summary>
            public const string Kolichestvo = "Tipovoe_kolichestvo";
            public const string Edinica_izmereniya = "Edinica_izmereniya";
            public const string Kommentarij = "Kommentarij";
            public const string Tipovoj_nabor_rabot = "Tipovoj_nabor_rabot";
        }

        /// <summary>
        /// The type name ends in materialah, which is shorter than the class name, so the two
        /// cannot be derived from each other.
        /// </summary>
        public const string Type = "Tipovaya_potrebnostj_v_materialah";

        /// <summary>
        /// Restricted to Plan_Tipovoj_rashodnij_material; another entity type in this slot throws
        /// on read.
        /// </summary>
        public Plan_Tipovoj_rashodnij_material Tipovoj_rashodnij_material
        {
            get
            {
                return (Plan_Tipovoj_rashodnij_material)this[Tipovoj_rashodnij_materialPropertyInfo];
            }
            set
            {
                this[Tipovoj_rashodnij_materialPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Decimal quantity. For example, a stored 0.75m reads back as 0.75, while a stored boxed
        /// int 1 throws because unboxing needs the exact type.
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
        /// Typed only as IEntity, so any entity is accepted.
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
        /// Static keys with an internal setter. All instances use the same key per property, and it
        /// must be assigned before the accessors run.
        /// </summary>
        public static IModelPropertyInfo Tipovoj_rashodnij_materialPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KolichestvoPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Edinica_izmereniyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tipovoj_nabor_rabotPropertyInfo { get; internal set; }


        /// <summary>
        /// Forwards both arguments to BaseEntity and adds nothing.
        /// </summary>
        public Plan_Tipovoj_perechenj_potrebnostej_v_rashodnih_materialah(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }
    }
}
