/*
 * Chooses the WPF template for a bar item view model, adding a check-item template to the base
 * selector's separator, button and submenu templates.
 */
using System.Windows;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public class BarItemLinkTemplateSelector : Editors.PropertyHierarchyEditor.BarItemLinkTemplateSelector
    {
        #region Свойства для создания фабрик

        public DataTemplate BarCheckItemTemplate { get; set; }

        #endregion

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var barItem = item as BarItemLinkViewModel;
            if (barItem != null)
            {
                // Order matters: a separator wins over everything, a check item gets its template
                // only when it has no sub-items, and anything that is not a BarItemLinkViewModel
                // gets null.
                if (barItem.IsSeparator)
                    return BarItemSeparatorTemplate;
                if (!barItem.HasSubItems)
                    return item is BarCheckItemLinkViewModel ? BarCheckItemTemplate: BarButtonItemTemplate;
                return BarSubItemTemplate;
            }
            return null;
        }
    }
}
