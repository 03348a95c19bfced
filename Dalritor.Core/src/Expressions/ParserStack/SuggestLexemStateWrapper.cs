/*
 * Parser-stack entry carrying only a lexem id; FromStack ignores it when building the tree.
 */
namespace Dalritor.Core.Expressions.ParserStack
{
    public class SuggestLexemStateWrapper : BaseParserWrapper
    {
        public SuggestLexemStateWrapper(int lexemId)
        {
            LexemId = lexemId;
        }

        public int LexemId { get; }
    }
}
