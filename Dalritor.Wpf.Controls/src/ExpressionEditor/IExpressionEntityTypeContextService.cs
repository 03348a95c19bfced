using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions.ParserStack;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Finds, for expression text up to the caret, the grammar rules it is in and the entity types
    /// in scope there.
    /// </summary>
    public interface IExpressionEntityTypeContextService
    {
        /// <summary>
        /// The entity type contexts in scope; the initial context is at the bottom.
        /// </summary>
        Stack<EntityTypeContext> GetEntityTypeContextStack(EntityTypeContext initialContext, DalritorParserTree parserTree);

        /// <summary>
        /// The stack of grammar states that the code before the caret is in.
        /// </summary>
        List<BaseParserWrapper> GetCurrentStack(string code);
    }
}
