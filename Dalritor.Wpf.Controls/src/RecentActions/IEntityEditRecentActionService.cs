using System;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Wpf.Controls.RecentActions
{
    /// <summary>
    /// Keeps the opened entity editors and viewers among the recent actions.
    /// </summary>
    public interface IEntityEditRecentActionService
    {
        /// <summary>
        /// Sets what reopens a saved editor.
        /// </summary>
        void RegisterActionType(Action<RecentEntityEditCommandContext> action);

        void LogAction(EntityEditCommandContext entityEditCommandContext, bool isEdit);

        void DeleteActionsForEntity(IEntity entity);
    }
}
