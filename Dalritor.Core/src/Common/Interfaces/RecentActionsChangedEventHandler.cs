/*
 * Signature of the RecentActionsChanged event on IRecentActionsService.
 */
namespace Dalritor.Core.Common.Interfaces
{
    public delegate void RecentActionsChangedEventHandler(object sender, RecentActionsChangedEventArgs args);
}
