// Stand-in for Aspose.Cells.License of the paid Aspose.Cells library (not served here).
// No licence can be installed with it: SetLicense always refuses, so the licence check stays in force.
using System;

namespace Aspose.Cells
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException("The Aspose.Cells licence '" + licenseName + "' is not valid.");
        }
    }
}
