// Stand-in for Aspose.Cells.Workbook of the paid Aspose.Cells library (not served here).
// The stand-in cannot read spreadsheet files: opening one from a stream throws NotSupportedException.
using System;
using System.IO;

namespace Aspose.Cells
{
    public class Workbook
    {
        public Workbook(Stream stream)
        {
            throw new NotSupportedException("Spreadsheet files cannot be read: Aspose.Cells is replaced by a stand-in.");
        }

        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();
    }
}
