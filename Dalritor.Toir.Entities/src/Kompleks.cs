/*
 * Org-structure element for a cluster of objects. It adds nothing to BaseOrgStructureElement
 * beyond its type name and a fixed name constant.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.OrgStructure;
using System;

namespace Dalritor.Toir.Entities
{
    /// <summary>
    /// Кластер объектов ТС
    /// </summary>
    public class Kompleks : BaseOrgStructureElement
    {
        /// <summary>
        /// Имя типа сущности
        /// </summary>
        public const string Type = "Kompleks";

        /// <summary>
        /// Constant string. Referencing assemblies embed its value at compile time, so changing it
        /// requires rebuilding them.
        /// </summary>
        public const string NAME_ARK = "РаЪ";

        /// <summary>
        /// Класс названий свойств объекта
        /// </summary>
        public new class PropertyName : BaseOrgStructureElement.PropertyName
        { }

        #region Constructor

        public Kompleks(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #endregion Constructor

        #region Construct
        
        #endregion Construct
    }

}
