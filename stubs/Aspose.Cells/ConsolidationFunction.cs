// Stand-in for Aspose.Cells.ConsolidationFunction of the paid Aspose.Cells library (not served here).
namespace Aspose.Cells
{
    public enum ConsolidationFunction
    {
        Sum,
        Count,
        Average
    }
}
