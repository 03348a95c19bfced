using System.Windows.Input;
using Dalritor.Core.Common.History;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Tree
{
    /// <summary>
    /// A saved tree path (from the history or the favourites) as a menu item that goes to it.
    /// </summary>
    public class SavedPathViewModel
    {
        public SavedPathViewModel(WpfTreeControlViewModel owner, HistoryItem historyItem, IEntityManager entityManager)
        {
            HistoryItem = historyItem;
            Header = WpfTreeHelper.GetDisplayPathString(historyItem, entityManager);
            Command = new RelayCommand(() => owner.MoveToPathFromHistory(historyItem));
        }

        public HistoryItem HistoryItem { get; }

        /// <summary>
        /// The path as shown, its node names joined by "-&gt;".
        /// </summary>
        public string Header { get; }

        public ICommand Command { get; }
    }
}
