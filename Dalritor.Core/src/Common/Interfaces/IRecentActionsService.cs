/*
 * Maintains recent actions. Action types are registered with a callback, and actions are logged
 * under a type id and hash. They can then be listed, deleted one by one, cleared or saved.
 * Subscribers watch RecentActionsChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Dalritor.Core.Common.Interfaces
{
    public interface IRecentActionsService
    {
        event RecentActionsChangedEventHandler RecentActionsChanged;

        void RegisterActionType(string actionTypeId, Action<IRecentAction> action);

        void LogAction(string actionTypeId, string actionHash, string actionParams, string displayName, ImageSource icon);

        void SaveActions();

        void DeleteAction(string actionId);

        void ClearActions();

        IEnumerable<IRecentAction> GetActions();
    }
}
