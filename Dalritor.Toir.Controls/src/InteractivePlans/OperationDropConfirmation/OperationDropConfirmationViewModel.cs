/*
 * Holds a list of option strings and the index of the selected one. Options is created empty and
 * never replaced, and SelectedOptionIndex starts at 0 and is stored through SetPropertyValue under
 * its own name.
 */
using System.Collections.ObjectModel;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.InteractivePlans.OperationDropConfirmation
{
    public class OperationDropConfirmationViewModel : ViewModelBase
    {
        private int _selectedOptionIndex;
        public ObservableCollection<string> Options { get; } = new ObservableCollection<string>();
        public int SelectedOptionIndex
        {
            get { return this._selectedOptionIndex; }
            set { this.SetPropertyValue(ref this._selectedOptionIndex, value, nameof(this.SelectedOptionIndex)); }
        }
    }
}
