/*
 * Wraps an ANTLR ATN state as a parser-stack entry; FromStack reads rule start and stop states
 * from it.
 */
using Antlr4.Runtime.Atn;

namespace Dalritor.Core.Expressions.ParserStack
{
   public class AtnStateWrapper : BaseParserWrapper
    {
        public AtnStateWrapper(ATNState ruleStartState)
        {
            State = ruleStartState;
        }

        public ATNState State { get; }
    }
}
