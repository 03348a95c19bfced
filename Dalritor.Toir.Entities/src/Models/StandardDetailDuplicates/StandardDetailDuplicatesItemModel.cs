/*
 * One row in the standard detail duplicates list: the standard structure entry, stock name,
 * counter names and counts of counters, real details, resources and initial data.
 */
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Models.StandardDetailDuplicates
{
    public class StandardDetailDuplicatesItemModel
    {
        public BaseStandardToirObjectStructure StandardToirObjectStructure { get; set; }

        public BaseNameToirObject StockName { get; set; }

        public string CountersName { get; set; }

        public int CountersCount { get; set; }

        public int RealDetailsCount { get; set; }

        public int ResourcesOfStandartDetailCount { get; set; }

        public int ResourcesOfRealDetailCount { get; set; }

        public int InitialDatasCount { get; set; }
    }
}
