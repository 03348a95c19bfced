using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Dalritor.Common;

namespace Dalritor.Wpf.Controls.CustomEditors.RecurrenceEditor
{
    /// <summary>
    /// This will convert from a List of DaysOfWeek to a List of objects (since the CheckedComboBox 
    /// gives a list of objects in ConvertBack).
    /// </summary>
    [ValueConversion(typeof(List<DaysOfWeek>), typeof(List<Object>))]
    public class DaysOfWeekListToObjectListConverter : IValueConverter
    {
        /// <summary>
        /// Passes the list through unchanged; the target reads it as a collection of objects.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        /// <summary>
        /// A value that is not a List&lt;object&gt;, including null, yields an empty list rather
        /// than null; items that are not DaysOfWeek are dropped.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var inputValue = value as List<Object>;
            var list = new List<DaysOfWeek>();

            if (inputValue == null)
                return list;

            list.AddRange(inputValue.OfType<DaysOfWeek>());

            return list;
        }
    }
}
