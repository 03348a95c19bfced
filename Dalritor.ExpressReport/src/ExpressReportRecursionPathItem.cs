using System;
using System.Xml.Serialization;
using Dalritor.Core.DataStruct;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// One step of a recursion path: how the step links (Item1), and the two names it joins (Item2,
    /// Item3).
    /// </summary>
    [Serializable]
    [XmlType("ExpressReportRecursionPathItem")]
    public class ExpressReportRecursionPathItem
    {
        public ExpressReportRecursionPathItem()
        {
        }

        public ExpressReportRecursionPathItem(RetrieveOptions.LinkType item1, string item2, string item3)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
        }

        public RetrieveOptions.LinkType Item1 { get; set; }

        public string Item2 { get; set; }

        public string Item3 { get; set; }
    }
}
