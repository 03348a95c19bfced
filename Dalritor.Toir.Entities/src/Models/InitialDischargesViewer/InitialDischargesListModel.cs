/*
 * Objects with their initial discharge entries, looked up by object.
 */
using System.Collections.Generic;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Models.InitialDischargesViewer
{
    public class InitialDischargesListModel
    {
        public IEnumerable<BaseRealToirObject> ToirObjects { get; set; }

        public Dictionary<BaseRealToirObject, IEnumerable<DannieRuchnie>> InitialDischarges { get; set; }
    }
}
