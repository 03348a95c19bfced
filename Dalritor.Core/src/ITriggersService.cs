using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityTypeTriggers;

namespace Dalritor.Core
{
    /// <summary>
    /// Triggers service interface.
    /// </summary>
    public interface ITriggersService
    {
        /// <summary>
        /// Gets the triggers for type.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns>Collection with triggers.</returns>
        IEnumerable<ITrigger> GetTriggersForType(EntityType entityType);


        /// <summary>
        /// Gets the all triggers for type with inheritance.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns>Collection with all triggers inherited.</returns>
        IEnumerable<ITrigger> GetAllTriggersForTypeWithInheritance(EntityType entityType);

        /// <summary>
        /// Gets all triggers for this type and all its types and all triggers from parent types and its parent types and return all into one list.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns>Collection with all triggers for this type and its parent types.</returns>
        IEnumerable<ITrigger> GetAllTriggersForTypeWithAllParentTypes(EntityType entityType);

        /// <summary>
        /// Updates the triggers of the specified type.
        /// Trigger that already there set will be updated and new triggers will be added.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="triggers">The triggers.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="tags"> Tags for history.</param>
        /// <param name="now">The now timestamp.</param>
        /// <returns>Return true if some thing is modified.</returns>
        bool UpdateTriggersForType(EntityType entityType, IEnumerable<ITrigger> triggers, string userName, IEnumerable<string> tags, DateTime now);

        /// <summary>
        /// Gets the trigger count.
        /// </summary>
        /// <param name="entityType">Type of the entity.</param>
        /// <returns></returns>
        int GetTriggerCount(EntityType entityType);

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        void Refresh();
    }
}
