// Stand-in for Aspose.Cells.Cell of the paid Aspose.Cells library (not served here).
namespace Aspose.Cells
{
    public class Cell
    {
        public object Value { get; internal set; }
    }
}
