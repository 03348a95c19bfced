using Dalritor.Core.DataStruct;
using System;
using System.Collections.Generic;

namespace Dalritor.Notifications
{
    /// <summary>
    /// Service to manipulate notification rules information.
    /// </summary>
    public interface INotificationRulesService
    {
        /// <summary>
        /// Creates the new rule.
        /// Call AddRule to confirm.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        NotificationRule CreateNewRule(EntityType type);

        /// <summary>
        /// Adds the specified rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        void AddRule(NotificationRule rule);

        /// <summary>
        /// Removes the specified rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        void RemoveRule(NotificationRule rule);

        /// <summary>
        /// Gets the by the specified rule id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        NotificationRule GetRule(Guid id);

        /// <summary>
        /// Get all notification rules
        /// </summary>
        /// <returns></returns>
        IEnumerable<NotificationRule> GetAllRules();

        /// <summary>
        /// Gets the rules for entity type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        IEnumerable<NotificationRule> GetRulesForEntityType(EntityType type);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        /// <param name="tags">The tags to pass to save handlers.</param>
        /// <param name="now">The current time.</param>
        void SaveChanges(IEnumerable<string> tags, DateTime now);

        /// <summary>
        /// Determines whether this instance has changes.
        /// </summary>
        /// <returns></returns>
        bool HasChanges();

        /// <summary>
        /// Validates this model and all sub models.
        /// </summary>
        /// <returns></returns>
        IEnumerable<ValidationModelResult> Validate();

        /// <summary>
        /// Refreshes source data.
        /// </summary>
        void Reset();
    }
}
