/*
 * Renders a pattern string, stored in system form, as display text for one entity type. It does
 * this through the injected IExpressionConverter. It serves both as a one-way WPF value converter
 * and, through ExpressionSystemToDisplay, as a converter that also reports whether the pattern was
 * correct. Convert is a thin wrapper over that method.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Effects;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Wpf.Controls.Expressions;

namespace Dalritor.Wpf.Controls.Converters
{
    [ValueConversion(typeof(string), typeof(string))]
    public class PatternSystemToDisplayConverter : IExpressionValueConverter, IValueConverter
    {
        private readonly EntityType _entityType;
        private readonly IExpressionConverter _expressionConverter;

        public PatternSystemToDisplayConverter(EntityType entityType, IExpressionConverter expressionConverter)
        {
            _entityType = entityType;
            _expressionConverter = expressionConverter;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-string value yields an empty string without calling the converter at
            // all.
            if (!(value is string))
                return string.Empty;
            var expression = (string)value;

            bool isCorrect;
            // A binding has nowhere to report errors, so the correctness flag is dropped and only
            // the text is returned.
            return ExpressionSystemToDisplay(expression, out isCorrect);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Only the system-to-display direction exists.
            throw new NotSupportedException();
        }

        public string ExpressionSystemToDisplay(string expression, out bool isCorrect)
        {
            // Null is passed on as an empty pattern. isCorrect is whatever the expression
            // converter reports for that text.
            return _expressionConverter.PatternSystemToDisplay(expression ?? string.Empty, _entityType, out isCorrect);
        }
    }
}
