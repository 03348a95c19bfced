/*
 * Text row for the actual working time grids: name, assigned, between-repair and guarantee
 * resources, and the SNE, PPR and guarantee totals and remainders.
 */
namespace Dalritor.Toir.Entities.Models.ShowActualWorkingTime
{
    public class ActualWorkingTimeModel
    {
        /// <summary>
        /// Runs after the null initializers, so every new instance starts with "" in all ten
        /// properties, not null.
        /// </summary>
        public ActualWorkingTimeModel()
        {
            Name = "";
            AssignedResource = "";
            BeforeFirstRepairOrBetweenRepairResource = "";
            GuaranteeResource = "";
            TotalSne = "";
            TotalPpr = "";
            TotalGuarantee = "";
            RemainingSne = "";
            RemainingPpr = "";
            RemainingGuarantee = "";
        }

        public string Name { get; set; } = null;
        public string AssignedResource { get; set; } = null;
        public string BeforeFirstRepairOrBetweenRepairResource { get; set; } = null;
        public string GuaranteeResource { get; set; } = null;
        public string TotalSne { get; set; } = null;
        public string TotalPpr { get; set; } = null;
        public string TotalGuarantee { get; set; } = null;
        public string RemainingSne { get; set; } = null;
        public string RemainingPpr { get; set; } = null;
        public string RemainingGuarantee { get; set; } = null;
    }
}
