using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core
{
    /// <summary>
    /// Triggers repository interface.
    /// </summary>
    public interface ITriggersRepository
    {
        /// <summary>
        /// Gets the triggers.
        /// </summary>
        /// <returns>Dictionary key = entity type name.</returns>
        IDictionary<string, List<TriggerDefinition>> GetTriggers();

        /// <summary>
        /// Loads the triggers for entity type.
        /// </summary>
        /// <param name="entityTypeName">Name of the entity type.</param>
        /// <returns>Collection of <see cref="TriggerDefinition"/>.</returns>
        IEnumerable<TriggerDefinition> LoadTriggersForEntityType(string entityTypeName);

        /// <summary>
        /// Adds the trigger.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        void AddTrigger(TriggerDefinition trigger);

        /// <summary>
        /// Removes the trigger with update and remove a ChangeStamp.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        /// <param name="date">The date.</param>
        /// <param name="currentUserName">Name of the current user.</param>
        void RemoveTrigger(TriggerDefinition trigger, DateTime date, string currentUserName);

        /// <summary>
        /// Adds the action.
        /// </summary>
        /// <param name="triggerAction">The trigger action.</param>
        void AddAction(TriggerAction triggerAction);

        /// <summary>
        /// Removes the action with update and remove a ChangeStamp.
        /// </summary>
        /// <param name="trigger">The trigger.</param>
        /// <param name="date">The date.</param>
        /// <param name="currentUserName">Name of the current user.</param>
        void RemoveAction(TriggerAction trigger, DateTime date, string currentUserName);

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns>Dictionary key is trigger UID.</returns>
        IDictionary<Guid, List<TriggerParameter>> GetParameters();

        /// <summary>
        /// Gets the actions.
        /// <value>
        /// Dictionary key is trigger UID.
        /// </value>
        /// </summary>
        /// <returns></returns>
        IDictionary<Guid, List<TriggerAction>> GetActions();

        /// <summary>
        /// Gets the action parameters.
        /// </summary>
        /// <returns>Dictionary key is action UID.</returns>
        IDictionary<Guid, List<TriggerActionParameter>> GetActionParameters();

        /// <summary>
        /// Loads the triggres parameters for trigger.
        /// </summary>
        /// <param name="triggerUID">The trigger UID.</param>
        /// <returns>Collection of <see cref="TriggerParameter"/></returns>
        IEnumerable<TriggerParameter> LoadTriggresParametersForTrigger(Guid triggerUID);

        /// <summary>
        /// Adds the parameter.
        /// </summary>
        /// <param name="triggerUID">The trigger UID.</param>
        /// <param name="parameterKey">The parameter key.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <param name="date">The date.</param>
        /// <param name="currentUserName">Name of the current user.</param>
        /// <param name="tags">The tags.</param>
        void AddParameter(Guid triggerUID, string parameterKey, string parameterValue, DateTime date, string currentUserName, IEnumerable<string> tags);

        /// <summary>
        /// Removes the trigger parameter with update and remove a ChangeStamp.
        /// </summary>
        /// <param name="deletetedTriggerParameter">The deletetedTriggerParameter.</param>
        /// <param name="date">The date.</param>
        /// <param name="userName">Name of the current user.</param>
        /// <param name="tags">The tags.</param>
        void RemoveTriggerParameter(TriggerParameter deletetedTriggerParameter, DateTime date, string userName, IEnumerable<string> tags);

        /// <summary>
        /// Loads the actions for trigger.
        /// </summary>
        /// <param name="triggerUID">The trigger UID.</param>
        /// <returns>Collection of <see cref="TriggerAction"/>.</returns>
        IEnumerable<TriggerAction> LoadActionsForTrigger(Guid triggerUID);

        /// <summary>
        /// Loads the action parameters for action.
        /// </summary>
        /// <param name="actionUID">The action UID.</param>
        /// <returns>Collection of <see cref="TriggerActionParameter"/></returns>
        IEnumerable<TriggerActionParameter> LoadActionParametersForAction(Guid actionUID);

        /// <summary>
        /// Removes the action parameter with update and remove a ChangeStamp.
        /// </summary>
        /// <param name="deletetedActionParameter">The deletetedActionParameter.</param>
        /// <param name="date">The date.</param>
        /// <param name="userName">Name of the current user.</param>
        /// <param name="tags">The tags.</param>
        void RemoveActionParameter(TriggerActionParameter deletetedActionParameter, DateTime date, string userName, IEnumerable<string> tags);

        /// <summary>
        /// Adds the action parameter.
        /// </summary>
        /// <param name="triggerUID">The trigger UID.</param>
        /// <param name="parameterKey">The parameter key.</param>
        /// <param name="parameterValue">The parameter value.</param>
        /// <param name="date">The date.</param>
        /// <param name="userName">Name of the current user.</param>
        /// <param name="tags">The tags.</param>
        void AddActionParameter(Guid triggerUID, string parameterKey, string parameterValue, DateTime date, string userName, IEnumerable<string> tags);
    }
}
