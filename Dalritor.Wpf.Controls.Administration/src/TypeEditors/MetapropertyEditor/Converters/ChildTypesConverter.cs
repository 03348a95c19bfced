/*
 * Turns a stored child-types string into its display form through ChildTypesListTypeConverter,
 * using the model given at construction; conversion back is not implemented.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.Mvvm.Native;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters
{
    public class ChildTypesConverter : IValueConverter
    {
        private readonly IModel _model;

        public ChildTypesConverter(IModel model)
        {
            _model = model;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty input yields null without reaching the helper, while a value that is
            // not a string throws InvalidCastException at the cast.
            if (string.IsNullOrEmpty((string)value)) return null;
            return ChildTypesListTypeConverter.ConvertTo((string) value, _model);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
