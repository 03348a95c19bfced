// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTextEdit (DevExpress 17.2 WinForms, not served here).
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// Settings are only held: TextEdit stays a plain TextBox with no mask or null prompt, unlike
    /// DevExpress.
    /// </summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        public bool AutoHeight { get; set; } = true;

        public MaskProperties Mask { get; } = new MaskProperties();

        public string NullValuePrompt { get; set; }

        public bool NullValuePromptShowForEmptyValue { get; set; }
    }
}
