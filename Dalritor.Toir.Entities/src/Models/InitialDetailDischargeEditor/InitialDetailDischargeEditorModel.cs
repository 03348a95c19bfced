/*
 * Data for editing a detail's initial discharges. It holds the detail's counters and its initial
 * and actual discharges, plus the same data for each ancestor, keyed by the ancestor object.
 */
using System.Collections.Generic;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor
{
    public class InitialDetailDischargeEditorModel
    {
        public BaseRealToirObject[] Ancestors { get; set; }

        public Schetchik[] DetailCounters { get; set; }

        public Dictionary<BaseRealToirObject, Schetchik[]> AncestorsCounters { get; set; }

        public DannieRuchnie[] InitialDetailDischarges { get; set; }

        public Dictionary<BaseRealToirObject, DannieRuchnie[]> InitialAncestorsDischarges { get; set; }

        public DannieRuchnie[] ActualDetailDischarges { get; set; }

        public Dictionary<BaseRealToirObject, DannieRuchnie[]> ActualAncestorsDischarges { get; set; }
    }
}
