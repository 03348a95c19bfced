using System.Windows.Media;

namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// Icons of the command menu: "Image/new_dalritor/NAME_16.png" and "NAME_32.png" in the common
    /// resource assembly, as the commands load their own.
    /// </summary>
    internal static class CommandImages
    {
        public static ImageSource GetIcon(string iconName, bool large)
        {
            if (string.IsNullOrEmpty(iconName))
            {
                return null;
            }
            return ImageResourceHelper.GetImage("Image/new_dalritor/" + iconName + (large ? "_32.png" : "_16.png"), "Dalritor.Common.Resource");
        }
    }
}
