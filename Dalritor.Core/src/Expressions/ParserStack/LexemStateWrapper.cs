/*
 * Parser-stack entry for a consumed token; FromStack turns it into a leaf under the current rule.
 */
using Antlr4.Runtime;

namespace Dalritor.Core.Expressions.ParserStack
{
    public class LexemStateWrapper : BaseParserWrapper
    {
        public LexemStateWrapper(IToken token)
        {
            Token = token;
        }

        public IToken Token { get; }
    }
}
