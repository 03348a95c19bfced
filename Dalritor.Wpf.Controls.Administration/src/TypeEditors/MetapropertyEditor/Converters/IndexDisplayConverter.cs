/*
 * Converts a stored index description of an entity type into display text by passing it, with the
 * type given at construction, to EntityPropertyListsConverter.GetDisplayText; ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters
{
    /// <summary>
    /// Конвертация строки с описанием индекса таблицы с реальным слоем.
    /// </summary>
    [ValueConversion(typeof (string), typeof (string))]
    public class IndexDisplayConverter : IValueConverter
    {
        private readonly EntityType _entityType;
        public IndexDisplayConverter(EntityType entityType)
        {
            _entityType = entityType;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast passes any value that is not a string on as null, so the helper decides
            // what such input shows.
            return EntityPropertyListsConverter.GetDisplayText(_entityType, value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
