// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarItemLink. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Bars
{
    /// <summary>
    /// A link to an item, given directly (<see cref="Item"/>) or by the item's name
    /// (<see cref="BarItemName"/>), which is looked up in the logical tree when the item is asked for.
    /// </summary>
    public class BarItemLink : BarItemLinkBase
    {
        public static readonly DependencyProperty BarItemNameProperty =
            DependencyProperty.Register(nameof(BarItemName), typeof(string), typeof(BarItemLink));

        private BarItem _item;

        public string BarItemName
        {
            get { return (string)GetValue(BarItemNameProperty); }
            set { SetValue(BarItemNameProperty, value); }
        }

        public BarItem Item
        {
            get
            {
                if (_item == null && !string.IsNullOrEmpty(BarItemName))
                {
                    _item = FindName(BarItemName) as BarItem;
                }

                return _item;
            }
            set { _item = value; }
        }
    }
}
