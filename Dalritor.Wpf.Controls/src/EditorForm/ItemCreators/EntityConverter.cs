/*
 * Converts a bound value to display text: null stays null, a value already of the target type
 * passes through, an entity becomes its presentation string, and anything else becomes null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.EditorForm.ItemCreators
{
    public class EntityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if (value.GetType() == targetType)
            {
                return value;
            }

            if (value is IEntity)
            {
                return ((IEntity)value).GetPresentationString();
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings can use this converter.
            throw new NotSupportedException();
        }
    }
}
