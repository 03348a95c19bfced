using System;
using System.Globalization;
using System.Windows.Data;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Expressions;

namespace Dalritor.Wpf.Controls.Converters
{
    /// <summary>
    /// One-way converter from a stored expression string to its display text, read in the given
    /// context as an expression of the given result type. A value that is not a string shows as
    /// empty text.
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public class ExpressionSystemToDisplayConverter : IExpressionValueConverter
    {
        private readonly EntityTypeContext _context;
        private readonly ExpressionType _resultType;
        private readonly IExpressionConverter _expressionConverter;

        public ExpressionSystemToDisplayConverter(EntityTypeContext context, ExpressionType resultType, IExpressionConverter expressionConverter)
        {
            _context = context;
            _resultType = resultType;
            _expressionConverter = expressionConverter;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string))
            {
                return string.Empty;
            }
            return ExpressionSystemToDisplay((string)value, out _);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Display text is never parsed back into an expression.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Without a context (no entity type chosen yet) the expression is shown as it is.
        /// </summary>
        public string ExpressionSystemToDisplay(string expression, out bool isCorrect)
        {
            if (_context == null)
            {
                isCorrect = true;
                return expression;
            }
            return _expressionConverter.ExpressionSystemToDisplay(expression, _context, _resultType, out isCorrect);
        }
    }
}
