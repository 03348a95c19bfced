namespace Dalritor.Core.Expressions
{
    using Antlr4.Runtime;

    /// <summary>
    /// Helper interface which allow to get parser for certain expressions language
    /// </summary>
    public interface IDalritorExpressionParser
    {
        /// <summary>
        /// Get parser for certain expressions language
        /// </summary>
        /// <param name="lexer">Lexer which represents input stream</param>
        /// <param name="errorListener">Incoming error listener</param>
        /// <returns>Parser which represents certain expressions language</returns>
        ParserRuleContext GetParser(Lexer lexer, BaseErrorListener errorListener);

        /// <summary>
        /// Get parser for certain expressions language
        /// </summary>
        /// <param name="lexer">Lexer which represents input stream</param>
        /// <returns>Parser which represents certain expressions language</returns>
        ParserRuleContext GetParser(Lexer lexer);
    }
}
