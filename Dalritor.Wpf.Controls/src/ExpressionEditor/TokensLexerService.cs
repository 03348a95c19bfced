/*
 * Lexes expression text with a lexer from the injected factory and collects default-channel tokens
 * up to the end token, which becomes a placeholder. It also reports whether the last real token
 * had the comment type, and exposes the shared ATN.
 */
using System.Collections.Generic;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;
using Dalritor.Core.Expressions;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    public class TokensLexerService : ITokensLexerService
    {
        private const int CommentTokenType = 244;
        private const int PlaceholderTokenType = -10;

        private readonly IDalritorLexerFactory _dalritorLexerFactory;

        public TokensLexerService(IDalritorLexerFactory dalritorLexerFactory)
        {
            _dalritorLexerFactory = dalritorLexerFactory;
        }

        public List<IToken> PreceedingTokens(string code, out bool isInComment)
        {
            isInComment = false;
            var lexer = _dalritorLexerFactory.Create(code);

            var lexerTokens = new List<IToken>();
            CommonToken token;
            do
            {
                token = lexer.NextToken() as CommonToken;
                // Only positive types update the flag, so the end token keeps the value set by the
                // last real token.
                if (token.Type > 0)
                {
                    isInComment = token.Type == CommentTokenType;
                }

                if (token.Channel == 0)
                {
                    // A negative-type token, such as end-of-file, becomes the placeholder, whose
                    // negative type also ends the loop.
                    if (token.Type < 0)
                    {
                        token = new CommonToken(PlaceholderTokenType);
                    }
                    lexerTokens.Add(token);
                }
            } while (token.Type >= 0);

            return lexerTokens;
        }

        public ATN GetAtn()
        {
           return DalritorExpression._ATN;
        }
    }
}
