/*
 * Label and optional number for the result-count choices.
 */
namespace Dalritor.ExpressReport.Gui.Wpf
{
    public class ItemInfo
    {
        public string Text { get; set; }
        public int? Value { get; set; }
    }
}
