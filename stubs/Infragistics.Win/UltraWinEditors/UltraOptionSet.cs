// Stand-in for Infragistics.Win.UltraWinEditors.UltraOptionSet (Infragistics WinForms, not served here):
// a plain Control holding option items, one of them checked; checking another raises ValueChanged.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraOptionSet : Control, ISupportInitialize
    {
        private int _checkedIndex = -1;

        public ValueListItemsCollection Items { get; } = new ValueListItemsCollection();

        public UIElementBorderStyle BorderStyle { get; set; }

        public int ItemSpacingVertical { get; set; }

        public event EventHandler ValueChanged;

        public int CheckedIndex
        {
            get => _checkedIndex;
            set
            {
                if (value == _checkedIndex)
                    return;
                _checkedIndex = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ValueListItem CheckedItem => _checkedIndex >= 0 && _checkedIndex < Items.Count ? Items[_checkedIndex] : null;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
