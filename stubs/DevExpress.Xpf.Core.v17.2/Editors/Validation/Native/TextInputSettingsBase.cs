// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Validation.Native.TextInputSettingsBase. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Editors.Validation.Native
{
    /// <summary>
    /// Takes the text typed into a text editor and turns it into the editor's value.
    /// </summary>
    public abstract class TextInputSettingsBase
    {
        private int _localEditActions;

        protected TextInputSettingsBase(TextEditBase editor)
        {
            OwnerEdit = editor;
            EditStrategy = new TextEditStrategy(editor);
        }

        protected TextEditBase OwnerEdit { get; }

        protected TextEditStrategy EditStrategy { get; }

        /// <summary>True while the settings change the editor themselves (the value is not pushed then).</summary>
        protected bool IsInLocalEditAction
        {
            get { return _localEditActions > 0; }
        }

        internal void ProcessTextInput(string text)
        {
            InsertText(text);
        }

        protected abstract void InsertText(string text);

        protected abstract string GetCurrentText();

        protected abstract void Select(int start, int length);

        /// <summary>Gives the typed text to the editor as its value.</summary>
        protected void UpdateEditValue(UpdateEditorSource updateSource)
        {
            _localEditActions++;

            try
            {
                OwnerEdit.EditValue = GetCurrentText();
            }
            finally
            {
                _localEditActions--;
            }
        }
    }
}
