// Stand-in for Aspose.Cells.WorksheetCollection of the paid Aspose.Cells library (not served here).
using System.Collections.ObjectModel;

namespace Aspose.Cells
{
    public class WorksheetCollection : Collection<Worksheet>
    {
    }
}
