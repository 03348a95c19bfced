using Dalritor.Core.DataStruct;

namespace Dalritor.ExpressReport.Gui.RecentActions
{
    /// <summary>
    /// Параметры действия "генерация отчета"
    /// </summary>
    public class ReportGenerateRecentActionArgs
    {
        /// <summary>
        /// Представленние отчета
        /// </summary>
        public ReportView ReportView { get; set; }

        /// <summary>
        /// Объект
        /// </summary>
        public IEntity Entity { get; set; }

        /// <summary>
        /// Заголовок для отображения в деле
        /// </summary>
        public string Title { get; set; }
    }
}
