// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarCheckItem. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;

namespace DevExpress.Xpf.Bars
{
    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarCheckItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsCheckedChanged));

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public event ItemClickEventHandler CheckedChanged;

        public override BarItemLink CreateLink()
        {
            return new BarCheckItemLink { Item = this };
        }

        /// <summary>Clicking a check item flips its check state.</summary>
        public override void PerformClick()
        {
            IsChecked = IsChecked != true;
            base.PerformClick();
        }

        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (BarCheckItem)d;
            item.CheckedChanged?.Invoke(item, new ItemClickEventArgs(item, null));
        }
    }
}
