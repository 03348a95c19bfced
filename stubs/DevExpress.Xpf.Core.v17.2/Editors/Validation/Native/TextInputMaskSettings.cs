// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Validation.Native.TextInputMaskSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using DevExpress.Xpf.Editors.Mask.Native;

namespace DevExpress.Xpf.Editors.Validation.Native
{
    /// <summary>Masked text input: the typed text goes through a <see cref="MaskManager"/>.</summary>
    public class TextInputMaskSettings : TextInputSettingsBase
    {
        public TextInputMaskSettings(TextEditBase editor) : base(editor)
        {
            MaskManager = new MaskManager(Convert.ToString(editor.EditValue));
        }

        protected MaskManager MaskManager { get; }

        protected override void InsertText(string text)
        {
            if (MaskManager.Insert(text) && !IsInLocalEditAction)
            {
                UpdateEditValue(UpdateEditorSource.TextInput);
            }

            EditStrategy.UpdateDisplayText();
        }

        protected override string GetCurrentText()
        {
            return Convert.ToString(MaskManager.GetCurrentEditValue());
        }

        protected override void Select(int start, int length)
        {
            MaskManager.Select(start, length);
        }
    }
}
