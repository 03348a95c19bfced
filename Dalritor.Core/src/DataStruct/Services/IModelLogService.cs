/*
 * Extends ILogService with log entries tied to model entities. An entry names one entity or one
 * entity type with free text, or one or many entities with an EntityManagerActivityType.
 */
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.ModelServices;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.ModelServices;
using System.Collections.Generic;


namespace Dalritor.Core.DataStruct.Services {
    public interface IModelLogService:ILogService {
        void AddLogAction(LogAction action, IEntity entity, string description);
        void AddLogAction(LogAction action, EntityType entityType, string description);
        void AddLogAction(LogAction action, IEntity entity, Activities.EntityManagerActivityType activityType);
        /// <summary>
        /// Plural form of the activity overload; it takes any sequence of entities with one shared
        /// action and one activity type.
        /// </summary>
        void AddLogActions(LogAction action, IEnumerable<IEntity> entities, Activities.EntityManagerActivityType activityType);
    }
}
