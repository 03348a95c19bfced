using System.Collections.Generic;
using Dalritor.Wpf.Controls.ExpressionEditor.Context;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Predicts the tokens that may follow the expression text before the caret.
    /// </summary>
    public interface IAutoCompletionSuggester
    {
        /// <summary>
        /// One item per token that may come next, with the grammar path that leads to it.
        /// </summary>
        List<PredictionItem> GetSuggestions(string text);
    }
}
