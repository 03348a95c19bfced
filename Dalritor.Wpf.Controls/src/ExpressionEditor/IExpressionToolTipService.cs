using ICSharpCode.AvalonEdit.Document;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions.ParserStack;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Gives the tooltip text for a marker of the expression editor.
    /// </summary>
    public interface IExpressionToolTipService
    {
        string GetToolTip(object toolTip, TextDocument document, EntityTypeContext entityTypeContext, DalritorParserTree parserTree);
    }
}
