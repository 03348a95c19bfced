/*
 * Repair-object element entity over BaseNameToirObject that adds only its model type name;
 * PropertyName derives from the base one, so inherited constants resolve through this class.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Элементы объектов ремонта
    /// </summary>
    public class Naimenovanie_elementa_OR : BaseNameToirObject
    {
        public new class PropertyName : BaseNameToirObject.PropertyName
        {
        }

        public const string Type = "Naimenovanie_izdeliya";

        public Naimenovanie_elementa_OR(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }
    }
}
