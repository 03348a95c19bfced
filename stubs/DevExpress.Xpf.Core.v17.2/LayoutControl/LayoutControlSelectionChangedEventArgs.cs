// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.LayoutControl.LayoutControlSelectionChangedEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections.Generic;
using System.Windows;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>The elements selected while the layout is customized.</summary>
    public class LayoutControlSelectionChangedEventArgs : EventArgs
    {
        public LayoutControlSelectionChangedEventArgs(IList<FrameworkElement> selectedElements)
        {
            SelectedElements = selectedElements;
        }

        public IList<FrameworkElement> SelectedElements { get; }
    }
}
