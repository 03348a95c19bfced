/*
 * Picks the visual template for a dock item: items whose default dock style is Document get
 * DocumentPanelTemplate, and all other items get LayoutPanelTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using Dalritor.Wpf.Controls;

namespace Dalritor.Wpf.Controls
{
    public class DockItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LayoutPanelTemplate { get; set; }

        public DataTemplate DocumentPanelTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The direct cast throws if the item is not a MainWindowItemViewModel.
            var vm = (MainWindowItemViewModel) item;
            if (vm.DefaultDockStyle == Dalritor.Core.Components.DockStyle.Document)
                return DocumentPanelTemplate;

            return LayoutPanelTemplate;
        }
    }
}
