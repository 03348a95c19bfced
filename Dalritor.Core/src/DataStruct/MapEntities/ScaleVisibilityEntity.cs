/*
 * A scale range held as two nullable integers, FromScale and ToScale, which map layers store in
 * their Scale property.
 */
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.MapEntities
{
    public class ScaleVisibilityEntity : RootAdditional
    {
        public const string Type = "ScaleVisibility";

        /// <summary>
        /// Derives from RootAdditional's names so those stay reachable here.
        /// </summary>
        public new class PropertyName : RootAdditional.PropertyName
        {
            public const string FromScale = "FromScale";
            public const string ToScale = "ToScale";
        }

        public ScaleVisibilityEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo FromScalePropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo ToScalePropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Either bound can be null; unboxing needs null or a boxed int, so a stored long would
        /// throw.
        /// </summary>
        public int? FromScale
        {
            get { return (int?)this[FromScalePropertyInfo]; }
            set { this[FromScalePropertyInfo] = value; }
        }

        public int? ToScale
        {
            get { return (int?)this[ToScalePropertyInfo]; }
            set { this[ToScalePropertyInfo] = value; }
        }
    }
}
