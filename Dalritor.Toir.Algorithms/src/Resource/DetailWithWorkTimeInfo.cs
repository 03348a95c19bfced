/*
 * Tree node that pairs a detail's placement with its child nodes and its batches of total values;
 * Detail is read through Placement.
 */
using System.Collections.Generic;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Manager;

namespace Dalritor.Toir.Algorithms.Resource
{
    public class DetailWithWorkTimeInfo
    {
        public List<DetailWithWorkTimeInfo> Children { get; set; }
        public IDetailPlacement Placement { get; set; }
        public IDetail Detail { get { return Placement.Detail; } }
        public List<TotalValueInfo> TotalValueInfos { get; set; }

        public override string ToString()
        {
            // Needs TotalValueInfos to be set, since it reads its Count.
            return $"{Placement}(и {TotalValueInfos.Count} пачек значений )";
        }
    }
}
