// Stand-in for Infragistics.Win.ValueListItemsCollection (Infragistics WinForms, not served here).
using System.Collections.ObjectModel;

namespace Infragistics.Win
{
    public class ValueListItemsCollection : Collection<ValueListItem>
    {
        /// <summary>Adds the item itself.</summary>
        public new ValueListItem Add(ValueListItem item)
        {
            base.Add(item);
            return item;
        }

        /// <summary>Adds an item standing for the given value, shown with the value's text.</summary>
        public ValueListItem Add(object dataValue)
        {
            var item = new ValueListItem(dataValue);
            base.Add(item);
            return item;
        }

        public void AddRange(ValueListItem[] items)
        {
            foreach (ValueListItem item in items)
                base.Add(item);
        }
    }
}
