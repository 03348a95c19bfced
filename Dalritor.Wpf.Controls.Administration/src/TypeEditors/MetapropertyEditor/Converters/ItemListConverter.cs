/*
 * Formats a stored list item for display and changes only values of DateTime-typed objects: such a
 * string is parsed through CustomEnum with the provider's model and rewritten in the provider's
 * date format, while every other value passes through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters
{
    public class ItemListConverter : IValueConverter
    {
        private readonly IObjectMetaPropertyProvider _metaPropertyProvider;
        private readonly Type _objectType;
        
        public ItemListConverter(IObjectMetaPropertyProvider metaPropertyProvider)
        {
            _metaPropertyProvider = metaPropertyProvider;
            // The object type comes from an EntityType's SystemType or from a runtime property's
            // property type; for any other provider it stays null, so Convert never reformats.
            if (_metaPropertyProvider is EntityType)
            {
                _objectType = ((EntityType) _metaPropertyProvider).SystemType;
            }
            else if (_metaPropertyProvider is IRuntimePropertyInfo)
            {
                _objectType = ((IEntityPropertyInfo) ((IRuntimePropertyInfo) _metaPropertyProvider)).PropertyType.SystemType;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, empty and non-string values are returned just as they came.
            if (_objectType == typeof(DateTime) && !string.IsNullOrEmpty(value as string))
            {
                string source = (string)value;
                var dateTime = new CustomEnum(typeof(DateTime));
                dateTime.FromString(source, _metaPropertyProvider.GetModel());
                return dateTime.ToString(DateFormatMetaProperty.GetShowDateTime(_metaPropertyProvider));
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
