using System;
using System.Windows.Media;

namespace Dalritor.ExpressReport.Gui.RecentActions
{
    /// <summary>
    /// Connects report generation to the shared recent-actions list.
    /// </summary>
    public interface IReportGenerateRecentActionService
    {
        /// <summary>
        /// Регистрирует действие
        /// </summary>
        /// <param name="action">действие при выборе данного типа в деле</param>
        void RegisterActionType(Action<ReportGenerateRecentActionArgs> action);

        /// <summary>
        /// Регистрирует действие
        /// </summary>
        void LogAction(
            ReportGenerateRecentActionArgs args,
            ImageSource icon);
    }
}
