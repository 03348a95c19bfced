/*
 * Holder that pairs an integer token type with a list of parser-stack wrappers; both are set only
 * in the constructor.
 */
using System.Collections.Generic;
using Dalritor.Core.Expressions.ParserStack;

namespace Dalritor.Wpf.Controls.ExpressionEditor.Context
{
    public class PredictionItem
    {
        public PredictionItem(int tokenType, List<BaseParserWrapper> stack)
        {
            TokenType = tokenType;
            Stack = stack;
        }

        public int TokenType { get; }

        public List<BaseParserWrapper> Stack { get; }
    }
}
