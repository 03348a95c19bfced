using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.PropertyGridControl
{
    /// <summary>
    /// The items of an array field in the property grid, each shown as a nested property grid view
    /// model.
    /// </summary>
    public class PropertyGridViewModelCollection : List<PropertyGridViewModel>
    {
        public PropertyGridViewModelCollection(IEnumerable<PropertyGridViewModel> items)
            : base(items)
        {
        }
    }
}
