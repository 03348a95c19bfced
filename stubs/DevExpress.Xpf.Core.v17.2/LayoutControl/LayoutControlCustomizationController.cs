// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControlCustomizationController. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>The selected elements of a layout being customized: a change raises SelectionChanged.</summary>
    public class LayoutControlCustomizationController
    {
        internal LayoutControlCustomizationController()
        {
            SelectedElements = new ObservableCollection<FrameworkElement>();
            SelectedElements.CollectionChanged += OnSelectedElementsChanged;
        }

        public ObservableCollection<FrameworkElement> SelectedElements { get; }

        public event LayoutControlSelectionChangedEventHandler SelectionChanged;

        private void OnSelectedElementsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, new LayoutControlSelectionChangedEventArgs(SelectedElements.ToList()));
        }
    }
}
