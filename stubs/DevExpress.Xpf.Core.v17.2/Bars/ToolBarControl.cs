// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.ToolBarControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    /// <summary>A tool bar: it holds its items (which inherit its DataContext) and draws nothing.</summary>
    [ContentProperty("Items")]
    public class ToolBarControl : Control
    {
        public static readonly DependencyProperty AllowCustomizationMenuProperty =
            DependencyProperty.Register(nameof(AllowCustomizationMenu), typeof(bool), typeof(ToolBarControl), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowQuickCustomizationProperty =
            DependencyProperty.Register(nameof(AllowQuickCustomization), typeof(bool?), typeof(ToolBarControl));

        public ToolBarControl()
        {
            Items = new CommonBarItemCollection();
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

        public CommonBarItemCollection Items { get; }

        public bool AllowCustomizationMenu
        {
            get { return (bool)GetValue(AllowCustomizationMenuProperty); }
            set { SetValue(AllowCustomizationMenuProperty, value); }
        }

        public bool? AllowQuickCustomization
        {
            get { return (bool?)GetValue(AllowQuickCustomizationProperty); }
            set { SetValue(AllowQuickCustomizationProperty, value); }
        }
    }
}
