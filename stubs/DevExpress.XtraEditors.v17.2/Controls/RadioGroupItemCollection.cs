// Stand-in for DevExpress.XtraEditors.Controls.RadioGroupItemCollection (DevExpress 17.2 WinForms, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem item in items)
                Add(item);
        }
    }
}
