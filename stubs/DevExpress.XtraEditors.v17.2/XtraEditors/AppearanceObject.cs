// Stand-in for the DevExpress 17.2 WinForms AppearanceObject (not served here): look settings held for an editor.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.XtraEditors
{
    public class AppearanceObject
    {
        public Color BackColor { get; set; }

        public int FontSizeDelta { get; set; }

        public FontStyle FontStyleDelta { get; set; }

        public LinearGradientMode GradientMode { get; set; }

        public Image Image { get; set; }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }
}
