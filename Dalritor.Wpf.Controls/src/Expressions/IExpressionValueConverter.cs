using System.Windows.Data;

namespace Dalritor.Wpf.Controls.Expressions
{
    /// <summary>
    /// Converts an expression (or pattern) from its stored form to the text shown to the user.
    /// </summary>
    public interface IExpressionValueConverter : IValueConverter
    {
        /// <summary>
        /// The display text; isCorrect tells whether the expression could be read.
        /// </summary>
        string ExpressionSystemToDisplay(string expression, out bool isCorrect);
    }
}
