/*
 * Entity class for the model type "VSU", derived from BazovoeOsnovnoeIzdelieVS. It adds no
 * properties or behaviour, and its PropertyName only inherits the base names.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class VSU : BazovoeOsnovnoeIzdelieVS
    {
        public const string Type = "VSU";

        public VSU(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        public class PropertyName : BazovoeOsnovnoeIzdelieVS.PropertyName
        {
        }
    }
}
