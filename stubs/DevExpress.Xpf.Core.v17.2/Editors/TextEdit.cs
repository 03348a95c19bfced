// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.TextEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Editors.Validation.Native;

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextEditBase
    {
        protected override Settings.BaseEditSettings CreateEditorSettings()
        {
            return new Settings.TextEditSettings();
        }
    }
}
