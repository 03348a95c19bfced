/*
 * Text appearance used by expression conditions: optional foreground and background colors, font
 * settings, an icon, and a list of text decoration locations. The list is created empty and has no
 * setter, so it can only be filled.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public class Format
    {
        public Color? Foreground { get; set; }
        public Color? Background { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        public FontStyle FontStyle { get; set; }
        public ImageSource Icon { get; set; }
        public List<TextDecorationLocation> TextDecorations { get; } = new List<TextDecorationLocation>();
    }
}
