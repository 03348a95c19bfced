/*
 * Turns a filter expression stored in system form into its display form for one property. Convert
 * serves bindings and drops the correctness flag, whereas ExpressionSystemToDisplay hands it back
 * to callers that need it. Both go through the injected expression converter, with a context built
 * from the property and a Boolean expected type taken from its model.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.Expressions;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters
{
    /// <summary>
    /// Конвертация фильтра из системного вида в оторбажаемый.
    /// </summary>
    [ValueConversion(typeof (string), typeof (string))]
    public class FilterSystemToDisplayConverter : IExpressionValueConverter
    {
        private readonly IRuntimePropertyInfo _property;
        private readonly IExpressionConverter _expressionConverter;

        public FilterSystemToDisplayConverter(IRuntimePropertyInfo property, IExpressionConverter expressionConverter)
        {
            _property = property;
            _expressionConverter = expressionConverter;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a string, including null, displays as an empty string.
            if (!(value is string))
            {
                return string.Empty;
            }
            var expression = (string)value;

            bool isCorrect;
            return ExpressionSystemToDisplay(expression, out isCorrect);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public string ExpressionSystemToDisplay(string expression, out bool isCorrect)
        {
            isCorrect = true;
            // An array property whose element type cannot be resolved is not translated: the
            // expression comes back unchanged and is still reported correct.
            if (MetaPropertyHelper.IsArrayTypeProperty(_property) && MetaPropertyHelper.GetArrayElementType(_property) == null)
                return expression;

            var context = new EntityTypeContext(_property);
            // Filters are checked as Boolean expressions, and isCorrect is whatever the expression
            // converter reports.
            return _expressionConverter.ExpressionSystemToDisplay(expression, context, ExpressionType.GetBooleanType(_property.GetModel()), out isCorrect);
        }
    }
}
