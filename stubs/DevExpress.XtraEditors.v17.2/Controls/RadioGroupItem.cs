// Stand-in for DevExpress.XtraEditors.Controls.RadioGroupItem (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraEditors.Controls
{
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }

        public string Description { get; set; }
    }
}
