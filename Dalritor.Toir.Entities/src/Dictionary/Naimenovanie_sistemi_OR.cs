/*
 * Repair-object entity over BaseNameToirObject that adds only its model type name; its
 * PropertyName derives from the base one, keeping inherited constants reachable.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Объекты ремонта
    /// </summary>
    public class Naimenovanie_sistemi_OR : BaseNameToirObject
    {
        public new class PropertyName : BaseNameToirObject.PropertyName
        {
        }

        public const string Type = "Naimenovanie_sistemi";

        public Naimenovanie_sistemi_OR(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }
    }
}
