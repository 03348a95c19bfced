/*
 * Entity class for the model type "Tipovaya_sistema_VS", derived from
 * BaseStandardToirObjectStructure. It adds a nullable integer, virt_Count, stored under a model
 * field of the same name.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class Tipovaya_sistema_VS : BaseStandardToirObjectStructure
    {
        public const string Type = "Tipovaya_sistema_VS";

        public Tipovaya_sistema_VS(EntityType entityType, IEntityManager entityManager) :
            base(entityType, entityManager)
        {
        }

        public class PropertyName : BaseStandardToirObjectStructure.PropertyName
        {
            public const string virt_Count = "virt_Count";
        }

        public static IModelPropertyInfo virt_CountPropertyInfo { get; internal set; }

        /// <summary>
        /// Nullable, so an unset count reads as null rather than 0, and callers must treat the two
        /// differently.
        /// </summary>
        public int? virt_Count
        {
            get { return (int?)this[virt_CountPropertyInfo]; }
            set { this[virt_CountPropertyInfo] = value; }
        }
    }
}
