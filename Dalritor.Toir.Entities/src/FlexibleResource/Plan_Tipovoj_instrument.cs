/*
 * Typed wrapper over a BaseEntity record with four properties. Each property reads or writes one
 * slot of the base indexer, keyed by a static IModelPropertyInfo. Three slots are strings and one
 * references a Plan_Gruppa_instrumenta entity. A getter throws InvalidCastException if its slot
 * holds an object of another type.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;

    public class Plan_Tipovoj_instrument : BaseEntity
    {
        /// <summary>
        /// Each key string equals its property name.
        /// </summary>
        public class PropertyName
        {
            public const string Naimenovanie_instrumenta = "Naimenovanie_instrumenta";

            public const string Shifr = "Shifr";

            public const string Gruppa = "Gruppa";

            public const string GOST = "GOST";
        }

        /// <summary>
        /// Entity type name, without the Plan_ prefix.
        /// </summary>
        public const string Type = "Tipovoj_instrument";

        public string Naimenovanie_instrumenta
        {
            get
            {
                return (string)this[Naimenovanie_instrumentaPropertyInfo];
            }
            set
            {
                this[Naimenovanie_instrumentaPropertyInfo] = value;
            }
        }

        public string Shifr
        {
            get
            {
                return (string)this[ShifrPropertyInfo];
            }
            set
            {
                this[ShifrPropertyInfo] = value;
            }
        }

        /// <summary>
        /// An entity reference, unlike the plain-string Gruppa of Plan_Tipovoj_rashodnij_material.
        /// </summary>
        public Plan_Gruppa_instrumenta Gruppa
        {
            get
            {
                return (Plan_Gruppa_instrumenta)this[GruppaPropertyInfo];
            }
            set
            {
                this[GruppaPropertyInfo] = value;
            }
        }

        public string GOST
        {
            get
            {
                return (string)this[GOSTPropertyInfo];
            }
            set
            {
                this[GOSTPropertyInfo] = value;
            }
        }


        /// <summary>
        /// Assignable only inside this assembly and shared by every instance. The accessors read
        /// these at call time.
        /// </summary>
        public static IModelPropertyInfo Naimenovanie_instrumentaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ShifrPropertyInfo { get; internal set; }
        public static IModelPropertyInfo GruppaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo GOSTPropertyInfo { get; internal set; }


        /// <summary>
        /// Forwards both arguments to BaseEntity unchanged.
        /// </summary>
        public Plan_Tipovoj_instrument(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }
    }
}
