/*
 * Declares the Country entity type for the entity manager. It adds no properties of its own, so
 * its PropertyName class is empty, and an instance carries only what BaseEntity provides, built
 * from the given entity type and manager.
 */
using Dalritor.Common.Resource;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class Country : Dalritor.Core.DataStruct.BaseEntity
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Country";

        /// <summary>
        /// Класс названий свойств объекта
        /// </summary>
        public class PropertyName
        {
        }

        #region Constructor

        public Country(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #endregion Constructor

        #region Construct
        #endregion Construct 
    }
}
