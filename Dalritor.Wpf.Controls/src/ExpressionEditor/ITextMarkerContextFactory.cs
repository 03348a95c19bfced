using ICSharpCode.AvalonEdit.Document;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Creates the text marker service of an expression editor document.
    /// </summary>
    public interface ITextMarkerContextFactory
    {
        TextMarkerService CreateContext(TextDocument document, DalritorExpressionEditorViewModel dalritorExpressionEditorViewModel);
    }
}
