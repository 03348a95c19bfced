/*
 * Turns a bound Expression into display text for a one-way WPF binding. Any value that is not an
 * Expression, null included, becomes an empty string. With a context, the injected
 * IExpressionConverter renders the expression against that context.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;

namespace Dalritor.Wpf.Controls.Converters
{
    [ValueConversion(typeof(Expression), typeof(string))]
    public class ExpressionToDisplayConverter : IValueConverter
    {
        private readonly EntityTypeContext _context;
        private readonly IExpressionConverter _expressionConverter;

        public ExpressionToDisplayConverter(EntityTypeContext context, IExpressionConverter expressionConverter)
        {
            _context = context;
            _expressionConverter = expressionConverter;
        }
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Expression))
                return string.Empty;
            var expression = (Expression)value;
            // Without a context the converter cannot be asked for display names, so the
            // expression's own ToString text is shown.
            if (_context == null)
                return expression.ToString();

            return _expressionConverter.ExpressionSystemToDisplay(expression, _context);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Display text is never parsed back, so a two-way binding on this converter fails
            // here.
            throw new NotSupportedException();
        }
    }
}
