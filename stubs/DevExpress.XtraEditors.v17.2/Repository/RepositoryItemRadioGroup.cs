// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup (DevExpress 17.2 WinForms, not served here).
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public BorderStyles BorderStyle { get; set; }

        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
    }
}
