/*
 * Converts a stored property-order description of an entity type into display text by passing it,
 * with the type given at construction, to EntityOrderTypeConverter.ToString; only one-way
 * conversion is supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters
{
    /// <summary>
    /// Конвертация строки с описанием свойств таблицы для отображения.
    /// </summary>
    [ValueConversion(typeof (string), typeof (string))]
    public class EntityOrderDisplayConverter : IValueConverter
    {
        private readonly EntityType _entityType;
        public EntityOrderDisplayConverter(EntityType entityType)
        {
            _entityType = entityType;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast turns any value that is not a string into null before it reaches the
            // helper.
            return EntityOrderTypeConverter.ToString(_entityType, value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
