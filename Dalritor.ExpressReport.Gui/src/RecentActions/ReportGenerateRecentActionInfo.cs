using System;
using System.Xml.Serialization;

namespace Dalritor.ExpressReport.Gui.RecentActions
{
    /// <summary>
    /// Вспомогательный класс для сериализации параметров действия "Генерация отчета"
    /// </summary>
    [Serializable]
    public class ReportGenerateRecentActionInfo
    {
        /// <summary>
        /// Parameterless constructor needed by XML deserialization when a recent action is
        /// restored.
        /// </summary>
        public ReportGenerateRecentActionInfo()
        {            
        }

        /// <summary>
        /// Создает инфо из аргументов
        /// </summary>
        /// <param name="args"></param>
        public ReportGenerateRecentActionInfo(ReportGenerateRecentActionArgs args)
        {
            // Unlike LogAction, this constructor requires a non-null Entity; a null entity throws
            // here.
            ReportId = args.ReportView.UID.ToString();
            EntityId = args.Entity.UID.ToString();
            EntityTypeName = args.Entity.EntityType.Name;
            Title = args.Title;
        }

        /// <summary>
        /// Идентификатор представления отчета
        /// </summary>
        public string ReportId { get; set; }

        /// <summary>
        /// Идентификатор объекта
        /// </summary>
        public string EntityId { get; set; }

        /// <summary>
        /// Имя типа объекта
        /// </summary>
        public string EntityTypeName { get; set; }

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Title { get; set; }
    }
}
