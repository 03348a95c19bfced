using System;

namespace Dalritor.Wpf.Controls.RecentActions
{
    /// <summary>
    /// Keeps the entity lists shown in tabs among the recent actions.
    /// </summary>
    public interface IShowEntitiesInTabRecentActionService
    {
        /// <summary>
        /// Sets what shows a saved list again.
        /// </summary>
        void RegisterActionType(Action<ShowEntitiesInTabRecentActionArgs> action);

        void LogAction(ShowEntitiesInTabRecentActionArgs args, string controlId);
    }
}
