using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.QueryBuilder;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Класс реализует сущность производственная работа, которую могут выполнять 
    /// исполнители работы, обладаюшие данным инструментом.
    /// </summary>
    public class Plan_Gruppa_instrumenta : BaseEntity
    {
        #region Type Const

        /// <summary>
        /// Имя типа сущности
        /// </summary>
        public const string Type = "Gruppa_instrumenta";

        #endregion Type Const

        #region ElementNames

        /// <summary>
        /// Содержит имена свойств по умолчанию.
        /// </summary>
        public class PropertyName
        {
        }

        #endregion ElementNames

        #region CTOR

        /// <summary>
        /// This type adds no properties of its own, which is why its PropertyName class is empty.
        /// All of its data comes through BaseEntity.
        /// </summary>
        public Plan_Gruppa_instrumenta(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }

        #endregion CTOR
    }
}
