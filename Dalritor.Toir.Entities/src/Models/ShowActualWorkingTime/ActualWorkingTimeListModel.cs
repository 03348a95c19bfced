/*
 * Sources for the main and guarantee working-time grids, with a flag for whether guarantee data is
 * shown.
 */
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Models.ShowActualWorkingTime
{
    public class ActualWorkingTimeListModel
    {
        public IEnumerable<ActualWorkingTimeModel> MainGridSource { get; set; } = null;
        public IEnumerable<ActualWorkingTimeModel> GuaranteeGridSource { get; set; } = null;
        public bool DisplayGuaranteeData { get; set; } = false;
    }
}
