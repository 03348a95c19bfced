using System.Collections.Generic;
using ICSharpCode.AvalonEdit.CodeCompletion;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.ExpressionEditor.Context;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Turns the predicted tokens into the entries of the completion window.
    /// </summary>
    public interface ICompletionDataService
    {
        List<ICompletionData> GetCompletionWindowData(List<PredictionItem> tokens, EntityTypeContext context, ExpressionType resultType);
    }
}
