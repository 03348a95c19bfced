// Stand-in for Infragistics.Win.AppStyling.StyleManager (Infragistics WinForms, not served here):
// the application style library in force. The stand-in draws nothing, so it only remembers which
// style file was loaded; loading checks that the file exists.
using System.IO;

namespace Infragistics.Win.AppStyling
{
    public static class StyleManager
    {
        public static string LoadedStyleFileName { get; private set; }

        public static void Load(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException("The style library file is not found.", fileName);
            LoadedStyleFileName = fileName;
        }

        public static void Reset()
        {
            LoadedStyleFileName = null;
        }
    }
}
