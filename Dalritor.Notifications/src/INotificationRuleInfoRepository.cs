using Dalritor.Core.DataStruct.EF;
using System;
using System.Collections.Generic;

namespace Dalritor.Notifications
{
    /// <summary>
    /// Class for query data in notification rule storage.
    /// </summary>
    public interface INotificationRuleInfoRepository
    {
        /// <summary>
        /// Creates the new notification rule information.
        /// </summary>
        /// <returns></returns>
        NotificationRuleInfo CreateNewRuleInfo();

        /// <summary>
        /// Adds the notification rule information.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="tags">The tags.</param>
        /// <param name="now">The current time.</param>
        void AddRuleInfo(NotificationRuleInfo rule, IEnumerable<string> tags, DateTime now);

        /// <summary>
        /// Removes the notification rule information.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="tags">The tags.</param>
        /// <param name="now">The current time.</param>
        void RemoveRuleInfo(NotificationRuleInfo rule, IEnumerable<string> tags, DateTime now);

        /// <summary>
        /// Gets all rule informations.
        /// </summary>
        /// <returns></returns>
        IEnumerable<NotificationRuleInfo> GetAllRuleInfos();

        /// <summary>
        /// Gets the last update information.
        /// </summary>
        /// <returns>Null if no changes registered.</returns>
        DateTime? GetLastUpdateInRules();

        /// <summary>
        /// Finds notification rules information by specified report storage uid.
        /// </summary>
        /// <param name="reportUid">The report storage uid.</param>
        /// <returns></returns>
        IEnumerable<NotificationRuleInfo> FindByReportUid(Guid reportUid);
    }
}
