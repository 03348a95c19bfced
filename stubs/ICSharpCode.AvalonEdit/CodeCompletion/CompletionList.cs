// Stand-in for ICSharpCode.AvalonEdit.CodeCompletion.CompletionList (AvalonEdit, not served here):
// a plain ListBox of completion entries, showing each entry's Content.
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    public class CompletionList : ListBox
    {
        public CompletionList()
        {
            ItemsSource = CompletionData;
            DisplayMemberPath = nameof(ICompletionData.Content);
        }

        public ObservableCollection<ICompletionData> CompletionData { get; } = new ObservableCollection<ICompletionData>();

        /// <summary>Raised when the user asks to insert the selected entry.</summary>
        public event EventHandler InsertionRequested;

        /// <summary>Asks to insert the selected entry (the first one when none is selected).</summary>
        public void RequestInsertion(EventArgs e)
        {
            if (SelectedItem == null && CompletionData.Count > 0)
                SelectedItem = CompletionData[0];
            InsertionRequested?.Invoke(this, e);
        }
    }
}
