using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Dalritor.Core.DataStruct;
using Dalritor.ExpressReport.Properties;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// A path of links from a data source's type along which its rows recurse.
    /// </summary>
    [Serializable]
    [XmlType("ExpressReportRecursionPath")]
    public class ExpressReportRecursionPath
    {
        public ExpressReportRecursionPath()
        {
            Path = new List<ExpressReportRecursionPathItem>();
        }

        [Browsable(false)]
        public List<ExpressReportRecursionPathItem> Path { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public EntityType DataSourceEntityType { get; set; }

        /// <summary>
        /// The steps as "link kind.property", joined with " - ", for example "Ссылка.Parent - Каталог.Children".
        /// </summary>
        [XmlIgnore]
        public string DisplayName => string.Join(" - ", Path.Select(it => (it.Item1 == RetrieveOptions.LinkType.ReferenceProperty ? Resources.RecursionPath_Reference : Resources.RecursionPath_Catalog) + "." + it.Item3));

        public bool HasChanges(ExpressReportRecursionPath originalPath)
        {
            if (Path.Count != originalPath.Path.Count)
                return true;

            return Path.Where((t, i) => t.Item1 != originalPath.Path[i].Item1 || t.Item2 != originalPath.Path[i].Item2 || t.Item3 != originalPath.Path[i].Item3).Any();
        }
    }
}
