// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.TextEditStrategy. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Editors
{
    /// <summary>Keeps an editor's shown text in step with its value.</summary>
    public class TextEditStrategy
    {
        public TextEditStrategy(TextEditBase editor)
        {
            Editor = editor;
        }

        public TextEditBase Editor { get; }

        public void UpdateDisplayText()
        {
            Editor.UpdateDisplayText();
        }
    }
}
