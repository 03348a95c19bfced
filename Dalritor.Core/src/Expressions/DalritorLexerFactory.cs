/*
 * Wraps the source text in an ANTLR input stream and returns a new DalritorLexer over it.
 */
using Antlr4.Runtime;

namespace Dalritor.Core.Expressions
{
    public class DalritorLexerFactory : IDalritorLexerFactory
    {
        public Lexer Create(string code)
        {
            return new DalritorLexer(new AntlrInputStream(code));
        }
    }
}
