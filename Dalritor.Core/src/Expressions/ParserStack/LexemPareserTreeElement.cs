/*
 * Leaf node holding one lexer token; its text is the token's text, and AtLabel exposes the token
 * type.
 */
using Antlr4.Runtime;

namespace Dalritor.Core.Expressions.ParserStack
{
    public class LexemPareserTreeElement : BasePareserTreeElement
    {
        public int AtLabel => Token.Type;

        public IToken Token { get; }

        public LexemPareserTreeElement(RulePareserTreeElement parent,IToken token) : base(parent)
        {
            Token = token;
        }


        public override string GetText()
        {
            // A null token yields null text, which String.Join in the parent rule node treats as
            // empty.
            return Token?.Text;
        }
    }
}
