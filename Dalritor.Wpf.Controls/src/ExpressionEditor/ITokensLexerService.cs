using System.Collections.Generic;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Splits expression text into lexer tokens and gives the parser's ATN.
    /// </summary>
    public interface ITokensLexerService
    {
        /// <summary>
        /// The tokens of the code; isInComment tells whether the code ends inside a comment.
        /// </summary>
        List<IToken> PreceedingTokens(string code, out bool isInComment);

        ATN GetAtn();
    }
}
