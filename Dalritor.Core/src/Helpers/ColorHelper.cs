using System.Windows.Media;

namespace Dalritor.Core.Helpers
{
    /// <summary>
    /// Цвет в виде целого числа ARGB (альфа в старшем байте)
    /// </summary>
    public static class ColorHelper
    {
        public static int ConvertToInt32(Color color)
        {
            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }

        public static Color ConvertFromInt32(this int value)
        {
            return Color.FromArgb((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
        }
    }
}
