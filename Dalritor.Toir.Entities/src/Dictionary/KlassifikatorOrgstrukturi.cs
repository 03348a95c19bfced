/*
 * Typed wrapper for the stored type "Spravochnik_orgstrukturi" that adds no properties of its own:
 * its PropertyName class is empty, and all data access goes through BaseEntity.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Helpers;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Справочник орг. структуры.
    /// </summary>
    public class KlassifikatorOrgstrukturi : BaseEntity
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Spravochnik_orgstrukturi";

        /// <summary>
        /// These are public compile-time constants, so referencing assemblies copy the literal
        /// values in at build time.
        /// </summary>
        public const string LSTO = "ЛСТО";
        public const string VLS = "ВЛС";

        public KlassifikatorOrgstrukturi(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part

        #region EntityPropertyInfo objects

        public class PropertyName
        {
        }
        #endregion
        #endregion
    }
}
