/*
 * One node of the property tree. A reference-type property gets one placeholder child, so the node
 * can be expanded before its children exist. LoadChildren replaces that placeholder with one node
 * per property of the referenced type. Each child has a dotted path on the same reflected type,
 * for example "Customer" then "Customer.Name".
 */
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Dialogs.Model
{
    public class PropertyChoosingPropertyViewModel : ViewModelBase
    {
        public PropertyChoosingPropertyViewModel(CombinedEntityPropertyInfo property)
        {
            Property = property;
            // A null property, as in the placeholder itself, gives no children and a null Name.
            if (property?.PropertyType.IsReferenceType == true)
                Children = new ObservableList<PropertyChoosingPropertyViewModel>(new[] { new PropertyChoosingPropertyViewModel(null) });
        }

        public CombinedEntityPropertyInfo Property { get; }
        public string Name => Property?.ShortCaption;
        public ObservableList<PropertyChoosingPropertyViewModel> Children { get; }

        public void LoadChildren()
        {
            Children?.ReplaceContents(
                from p in Property.PropertyType.GetSortedProperties(false)
                select new PropertyChoosingPropertyViewModel(new CombinedEntityPropertyInfo(Property.ReflectedType, Property.Name + "." + p.Name))
            );
        }
    }
}
