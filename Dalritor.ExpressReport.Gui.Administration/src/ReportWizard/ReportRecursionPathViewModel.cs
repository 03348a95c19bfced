/*
 * Holds a recursion path, a list of link steps, each a link type plus two strings. One constructor
 * wraps an existing path, and the other builds one from an array of tuples and a source entity
 * type. GetPath turns the items back into tuples, and Name shows the path's DisplayName.
 */
namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    using System;
    using static Core.DataStruct.RetrieveOptions;
    using Dalritor.Wpf.Controls.Core;
    using System.Linq;

    /// <summary>
    /// Класс для хранения пути связей.
    /// </summary>
    public class ReportRecursionPathViewModel : ViewModelBase
    {
        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="path">Путь связей.</param>
        public ReportRecursionPathViewModel(ExpressReportRecursionPath path)
        {
            this.RecursionPath = path;
        }

        public ReportRecursionPathViewModel(Tuple<LinkType, string, string>[] path, Core.DataStruct.EntityType sourceType)
        {
            // Each tuple's Item1, Item2 and Item3 go in that order into one path item, and GetPath
            // reads them back in the same order. A round trip therefore keeps both the order and
            // the values.
            this.RecursionPath = new ExpressReportRecursionPath
                                 {
                                     Path = path.Select(it => new ExpressReportRecursionPathItem(it.Item1, it.Item2, it.Item3)).ToList(),
                                     DataSourceEntityType = sourceType
                                 };

            this.OnPropertyChanged("Name");
        }

        /// <summary>
        /// Метод, возвращающий путь связей.
        /// </summary>
        /// <returns>Путь связей.</returns>
        public Tuple<LinkType, string, string>[] GetPath()
        {
            return this.RecursionPath.Path.Select(it => new Tuple<LinkType, string, string>(it.Item1, it.Item2, it.Item3)).ToArray();
        }


        /// <summary>
        /// Setting this raises no change notification, so a bound Name does not refresh on its own.
        /// </summary>
        public ExpressReportRecursionPath RecursionPath { get; set; }

        /// <summary>
        /// Возвращает или задает имя пути связей.
        /// </summary>
        public string Name
        {
            get
            {
                // Read from whatever RecursionPath currently holds, so it follows replacements of
                // the path.
                return this.RecursionPath.DisplayName;
            }
        }
    }
}
