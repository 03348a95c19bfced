using System;
using System.Windows.Media;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Wpf.Controls.RecentActions
{
    /// <summary>
    /// Keeps the entity searches among the recent actions.
    /// </summary>
    public interface ISearchEntityRecentActionService
    {
        /// <summary>
        /// Sets what runs a saved search again.
        /// </summary>
        void RegisterActionType(Action<SearchEntityContext> executer);

        void LogAction(SearchEntityContext context, ImageSource icon);

        /// <summary>
        /// The context of the latest search, or null when there is none.
        /// </summary>
        SearchEntityContext GetLastSearchEntityContext();
    }
}
