// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarManager. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.Bars
{
    /// <summary>
    /// Holds the bar items of its content. Its attached DXContextMenu opens the given popup where the
    /// element would open its context menu.
    /// </summary>
    public class BarManager : ContentControl
    {
        public static readonly DependencyProperty DXContextMenuProperty =
            DependencyProperty.RegisterAttached("DXContextMenu", typeof(IPopupControl), typeof(BarManager), new PropertyMetadata(null, OnDXContextMenuChanged));

        public BarManager()
        {
            Items = new BarItemCollection();
            Items.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        RemoveLogicalChild(item);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        AddLogicalChild(item);
                    }
                }
            };
        }

        /// <summary>When true, item names must be unique among the items of a manager.</summary>
        public static bool CheckBarItemNames { get; set; } = true;

        public BarItemCollection Items { get; }

        public static IPopupControl GetDXContextMenu(UIElement element)
        {
            return (IPopupControl)element.GetValue(DXContextMenuProperty);
        }

        public static void SetDXContextMenu(UIElement element, IPopupControl value)
        {
            element.SetValue(DXContextMenuProperty, value);
        }

        private static void OnDXContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as FrameworkElement;

            if (element == null)
            {
                return;
            }

            element.ContextMenuOpening -= OnElementContextMenuOpening;

            if (e.NewValue != null)
            {
                element.ContextMenuOpening += OnElementContextMenuOpening;
            }
        }

        private static void OnElementContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var element = (FrameworkElement)sender;
            var popup = GetDXContextMenu(element);

            if (popup == null)
            {
                return;
            }

            popup.ShowPopup(element);
            e.Handled = true;
        }
    }
}
