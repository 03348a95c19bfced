// Stand-in for Aspose.Words.License of the paid Aspose.Words library (not served here).
// No licence can be installed with it: SetLicense always refuses, so the licence check stays in force.
using System;

namespace Aspose.Words
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            throw new InvalidOperationException("The Aspose.Words licence '" + licenseName + "' is not valid.");
        }
    }
}
