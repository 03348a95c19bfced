/*
 * Keeps a bar item's check state and turns each assignment to IsChecked into a command call:
 * Command when set to true, UncheckedCommand when set to false, while SetIsChecked changes the
 * state without running either.
 */
using System.Windows.Input;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public class BarCheckItemLinkViewModel : BarItemLinkViewModel
    {
        private bool _isChecked;

        public BarCheckItemLinkViewModel(bool isChecked)
        {
            _isChecked = isChecked;
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // The state and change notification come first, so the command sees the new value;
                // a command runs even when the value did not change, and not at all if its
                // CanExecute refuses.
                SetPropertyValue(ref _isChecked, value, nameof(IsChecked));
                if (value && Command != null && Command.CanExecute(CommandParameter))
                {
                    Command.Execute(CommandParameter);
                }
                else if (!value && UncheckedCommand != null && UncheckedCommand.CanExecute(UncheckedCommandParameter))
                {
                    UncheckedCommand.Execute(UncheckedCommandParameter);                    
                }
            }
        }

        public void SetIsChecked(bool value)
        {
            SetPropertyValue(ref _isChecked, value, nameof(IsChecked));
        }

        public ICommand UncheckedCommand { get; set; }

        public object UncheckedCommandParameter { get; set; }
    }
}
