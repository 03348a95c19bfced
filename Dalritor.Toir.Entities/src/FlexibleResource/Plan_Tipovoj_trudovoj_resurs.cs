/*
 * Typed wrapper over a BaseEntity record with two slots: an IEntity and a string. Each slot is
 * read or written through the base indexer with a static IModelPropertyInfo key, and a getter
 * throws InvalidCastException if the slot holds another type.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;

    public class Plan_Tipovoj_trudovoj_resurs : BaseEntity
    {
        /// <summary>
        /// Entity type name, without the Plan_ prefix.
        /// </summary>
        public const string Type = "Tipovoj_trudovoj_resurs";

        public IEntity Dolzhnostj
        {
            get
            {
                return (IEntity)this[DolzhnostjPropertyInfo];
            }
            set
            {
                this[DolzhnostjPropertyInfo] = value;
            }
        }

        public string Razryad
        {
            get
            {
                return (string)this[RazryadPropertyInfo];
            }
            set
            {
                this[RazryadPropertyInfo] = value;
            }
        }

        /// <summary>
        /// Settable only within this assembly and shared by every instance.
        /// </summary>
        public static IModelPropertyInfo DolzhnostjPropertyInfo { get; internal set; }
        public static IModelPropertyInfo RazryadPropertyInfo { get; internal set; }

        public Plan_Tipovoj_trudovoj_resurs(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        /// <summary>
        /// Key strings, each equal to its property name.
        /// </summary>
        public class PropertyName
        {
            public const string Dolzhnostj = "Dolzhnostj";
            public const string Razryad = "Razryad";
        }
    }
}
