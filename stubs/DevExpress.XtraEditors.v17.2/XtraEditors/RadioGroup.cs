// Stand-in for DevExpress.XtraEditors.RadioGroup (DevExpress 17.2 WinForms, not served here):
// a plain Control holding its items (in Properties) and the selected index; choosing another raises SelectedIndexChanged.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class RadioGroup : Control
    {
        private int _selectedIndex = -1;

        public RepositoryItemRadioGroup Properties { get; } = new RepositoryItemRadioGroup();

        public event EventHandler SelectedIndexChanged;

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (value == _selectedIndex)
                    return;
                _selectedIndex = value;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
