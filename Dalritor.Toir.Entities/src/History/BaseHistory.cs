/*
 * Base entity for history records that keeps a nullable date in the entity's property storage,
 * read and written through the inherited indexer keyed by a shared static descriptor.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using System;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.History
{
    public class BaseHistory : BaseEntity
    {
        public const string Type = "Bazovaya_istoriya";

        public BaseHistory(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }

        /// <summary> Класс имен свойств для запросов </summary>
        public class PropertyName
        {
            /// <summary> Дата </summary>
            public const string Date = "Data";
        }

        /// <summary> Дата </summary>
        public static IModelPropertyInfo DatePropertyInfo { get; internal set; }
        /// <summary> Дата </summary>
        public DateTime? Date
        {
            get
            {
                // The cast gives null when no date is stored; DatePropertyInfo is assigned
                // internally and must be set before either accessor runs.
                return (DateTime?)this[DatePropertyInfo];
            }
            set
            {
                this[DatePropertyInfo] = value;
            }
        }
    }
}
