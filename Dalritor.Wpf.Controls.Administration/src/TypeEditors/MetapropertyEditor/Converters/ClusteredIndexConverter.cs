using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters
{
    /// <summary>
    /// Конвертация строки с описанием кластерного индекса таблицы с реальным слоем.
    /// </summary>
    [ValueConversion(typeof (string), typeof (string))]
    public class ClusteredIndexConverter : IValueConverter
    {
        private readonly EntityType _entityType;
        public ClusteredIndexConverter(EntityType entityType)
        {
            _entityType = entityType;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string is passed on as null.
            return EntityOrderTypeConverter.ToString(_entityType, value as string);
        }

        /// <summary>
        /// Turns a definition such as "Name-Desc;Code" into ordered pairs: Name with Desc, then
        /// Code with Asc.
        /// </summary>
        public OrderedDictionary<IProperty, string> GetIndex(string clusteredIndexDefinition)
        {
            var fields = new OrderedDictionary<IProperty, string>();

            // Splitting on ";" gives one field per part; each part is then split on "-" into
            // property name and optional sort direction.
            string[] splitedArray = clusteredIndexDefinition.SplitAndTrim(new[] { ";" });
            for (var i = 0; i < splitedArray.Length; i++)
            {
                string[] parts = splitedArray[i].SplitAndTrim(new[] { "-" });
                // Names the entity type does not know are skipped together with their direction.
                if (parts.Length > 0 && _entityType.GetProperty(parts[0]) != null)
                {
                    // A name with no direction after it defaults to ascending.
                    string sortInfo = parts.Length > 1 ? parts[1] : null;
                    if (string.IsNullOrEmpty(sortInfo))
                    {
                        sortInfo = "Asc";
                    }
                    // A property named twice is added twice; whether that throws depends on
                    // OrderedDictionary.
                    fields.Add(new CombinedEntityPropertyInfo(_entityType, parts[0]), sortInfo);
                }
            }
            return fields;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
