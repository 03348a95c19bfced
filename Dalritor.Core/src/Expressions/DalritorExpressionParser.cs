/*
 * Runs the start_expression rule over a lexer's tokens and returns the parse tree; the two
 * overloads differ only in how syntax errors are handled.
 */
using Antlr4.Runtime;

namespace Dalritor.Core.Expressions
{
    public class DalritorExpressionParser : IDalritorExpressionParser
    {
        public ParserRuleContext GetParser (Lexer lexer, BaseErrorListener errorListener)
        {
            CommonTokenStream tokenStream = new CommonTokenStream (lexer);
            DalritorExpression parser = new DalritorExpression (tokenStream);
            // Default recovery stays on, so parsing goes on past errors and reports each one to
            // the listener.
            parser.AddErrorListener (errorListener);

            return parser.start_expression ();
        }

        public ParserRuleContext GetParser (Lexer lexer)
        {
            CommonTokenStream tokenStream = new CommonTokenStream (lexer);
            DalritorExpression parser = new DalritorExpression (tokenStream);
            // BailErrorStrategy throws at the first syntax error instead of recovering.
            parser.ErrorHandler = new BailErrorStrategy ();

            return parser.start_expression ();
        }
    }
}
