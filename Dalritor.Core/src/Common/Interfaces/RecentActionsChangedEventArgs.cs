/*
 * Carries the recent-action lists from before and after a change so a handler can compare them.
 * The given sequences are stored as passed, not copied.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Недавние действия до и после изменения
    /// </summary>
    public class RecentActionsChangedEventArgs : EventArgs
    {
        public RecentActionsChangedEventArgs(IEnumerable<IRecentAction> oldActions, IEnumerable<IRecentAction> newActions)
        {
            OldActions = oldActions;
            NewActions = newActions;
        }

        public IEnumerable<IRecentAction> OldActions { get; }

        public IEnumerable<IRecentAction> NewActions { get; }
    }
}
