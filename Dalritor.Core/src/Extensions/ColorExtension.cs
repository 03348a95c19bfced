/*
 * Extension methods that convert colors between System.Drawing and WPF media types, to an integer
 * through ColorHelper, and to an alpha-first hex string.
 */
using System.Linq;
using System.Windows.Media;
using Color = System.Drawing.Color;
using Dalritor.Core.Helpers;

namespace Dalritor.Core.Extensions
{
    public static class ColorExtension
    {
        public static System.Windows.Media.Color ToMediaColor(this Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static int ToInt32(this System.Windows.Media.Color color)
        {
            return ColorHelper.ConvertToInt32(color);
        }

        public static string ToHexString(this Color color)
        {
            // Each channel becomes two uppercase hex digits in A, R, G, B order, so opaque red
            // gives #FFFF0000.
            var colorStrs = new[] {color.A, color.R, color.G, color.B}.Select(s => s.ToString("X2"));
            return string.Format("#{0}", string.Join(string.Empty, colorStrs));
        }
    }
}
