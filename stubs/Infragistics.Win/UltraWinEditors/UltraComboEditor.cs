// Stand-in for Infragistics.Win.UltraWinEditors.UltraComboEditor (Infragistics WinForms, not served here):
// a plain Control holding a list of items and the selected one; choosing another item raises ValueChanged.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraComboEditor : Control, ISupportInitialize
    {
        private ValueListItem _selectedItem;

        public ValueListItemsCollection Items { get; } = new ValueListItemsCollection();

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        public DropDownStyle DropDownStyle { get; set; }

        public bool HideSelection { get; set; } = true;

        public bool SyncWithCurrencyManager { get; set; } = true;

        public event EventHandler ValueChanged;

        public ValueListItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (value == _selectedItem)
                    return;
                _selectedItem = value;
                Text = value?.DisplayText ?? string.Empty;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int SelectedIndex
        {
            get => _selectedItem == null ? -1 : Items.IndexOf(_selectedItem);
            set => SelectedItem = value < 0 ? null : Items[value];
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
