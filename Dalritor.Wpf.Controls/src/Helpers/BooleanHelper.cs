/*
 * Builds option lists for a three-state boolean choice (yes, no and a third entry) using localized
 * resource names, and converts between bool? and the DevExpress DefaultBoolean type. The lists and
 * the conversions line up: true maps to True, false to False, and null to Default. A value picked
 * from either list can therefore be carried over to the other form.
 */
using System.Collections.ObjectModel;
using Dalritor.Common.Resource.Properties;
using Dalritor.Wpf.Controls.Data;
using DevExpress.Utils;

namespace Dalritor.Wpf.Controls.Helpers
{
    public static class BooleanHelper
    {
        /// <summary>
        /// Each call builds a new collection, so a caller can change its copy without affecting any
        /// other caller's list.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<bool?>> GetBooleanItemsSource() =>
            new ObservableCollection<GenericItemInfo<bool?>>
        {
            new GenericItemInfo<bool?>
            {
                Name = Resources.BooleanConverter_YesValue,
                Value = true
            },
            new GenericItemInfo<bool?>
            {
                Name = Resources.BooleanConverter_NoValue,
                Value = false
            },
            new GenericItemInfo<bool?>
            {
                Name = Resources.BooleanConverter_NullValue,
                Value = null
            }
        };

        /// <summary>
        /// The third entry uses the "is default" resource text rather than the null text, because
        /// Default takes the place that null has in the bool? list.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<DefaultBoolean>> GetDxDefaultBooleanItemsSource() =>
            new ObservableCollection<GenericItemInfo<DefaultBoolean>>
        {
            new GenericItemInfo<DefaultBoolean>
            {
                Name = Resources.BooleanConverter_YesValue,
                Value = DefaultBoolean.True
            },
            new GenericItemInfo<DefaultBoolean>
            {
                Name = Resources.BooleanConverter_NoValue,
                Value = DefaultBoolean.False
            },
            new GenericItemInfo<DefaultBoolean>
            {
                Name = Resources.IsDefault,
                Value = DefaultBoolean.Default
            }
        };

        public static DefaultBoolean ToDxDefaultBoolean(this bool? value)
        {
            if (value == true)
            {
                return DefaultBoolean.True;
            }
            else if (value == false)
            {
                return DefaultBoolean.False;
            }
            else
            {
                return DefaultBoolean.Default;
            }
        }

        public static bool? ToBoolean(this DefaultBoolean value)
        {
            switch (value)
            {
                case DefaultBoolean.False:
                    return false;
                case DefaultBoolean.True:
                    return true;
                case DefaultBoolean.Default:
                // Default returns null, and so does any value outside the three named members,
                // such as one cast from an integer.
                default:
                    return null;
            }
        }
    }
}
