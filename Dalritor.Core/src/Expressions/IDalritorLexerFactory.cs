namespace Dalritor.Core.Expressions
{
    using Antlr4.Runtime;

    /// <summary>
    /// Interface for lexer factory, which allow to create an instance of lexer with some input code
    /// </summary>
    public interface IDalritorLexerFactory
    {
        /// <summary>
        /// Create an instance of lexer with some input code
        /// </summary>
        /// <param name="code">Input code</param>
        /// <returns>lexer with some input code</returns>
        Lexer Create(string code);
    }
}
