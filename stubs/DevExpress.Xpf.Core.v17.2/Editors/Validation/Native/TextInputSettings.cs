// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Validation.Native.TextInputSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Editors.Validation.Native
{
    /// <summary>Plain text input: the typed text is added at the end.</summary>
    public class TextInputSettings : TextInputSettingsBase
    {
        private string _text;

        public TextInputSettings(TextEditBase editor) : base(editor)
        {
        }

        protected override void InsertText(string text)
        {
            _text = (_text ?? Convert.ToString(OwnerEdit.EditValue)) + text;
            UpdateEditValue(UpdateEditorSource.TextInput);
            EditStrategy.UpdateDisplayText();
        }

        protected override string GetCurrentText()
        {
            return _text;
        }

        protected override void Select(int start, int length)
        {
        }
    }
}
