/*
 * Chooses which of three data templates renders a menu link view model: a separator, a plain
 * button, or an entry that opens a submenu. Anything that is not a BarItemLinkViewModel gets null,
 * so no template is chosen for it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor
{
    public class BarItemLinkTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BarButtonItemTemplate { get; set; }

        public DataTemplate BarSubItemTemplate { get; set; }

        public DataTemplate BarItemSeparatorTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            BarItemLinkViewModel viewModel = item as BarItemLinkViewModel;
            if (viewModel != null)
            {
                // The separator test comes first, so an item flagged both as separator and as
                // having sub-items still renders as a separator.
                if (viewModel.IsSeparator)
                    return BarItemSeparatorTemplate;
                else if (viewModel.HasSubItems == false)
                    return BarButtonItemTemplate;
                else
                    return BarSubItemTemplate;
            }
            else
            {
                return null;
            }
        }
    }
}
