// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Mask.Native.MaskManager. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Editors.Mask.Native
{
    /// <summary>
    /// The text that a masked editor holds while it is typed into, and the caret in it. Insert puts
    /// the text at the caret (over the selection) and moves the caret after it.
    /// </summary>
    public class MaskManager
    {
        private string _text;

        public MaskManager(string text)
        {
            _text = text ?? string.Empty;
            DisplaySelectionStart = _text.Length;
        }

        public int DisplaySelectionStart { get; private set; }

        public int DisplaySelectionLength { get; private set; }

        public object GetCurrentEditValue()
        {
            return _text;
        }

        public bool Insert(string text)
        {
            if (text == null)
            {
                return false;
            }

            _text = _text.Remove(DisplaySelectionStart, DisplaySelectionLength).Insert(DisplaySelectionStart, text);
            DisplaySelectionStart += text.Length;
            DisplaySelectionLength = 0;
            return true;
        }

        public void Select(int start, int length)
        {
            DisplaySelectionStart = Math.Max(0, Math.Min(start, _text.Length));
            DisplaySelectionLength = Math.Max(0, Math.Min(length, _text.Length - DisplaySelectionStart));
        }
    }
}
