/*
 * Gathers ANTLR syntax errors into ExpressionError records, each marked as a syntax error at Error
 * level, which callers read through Errors after parsing.
 */
using System.Collections.Generic;
using Antlr4.Runtime;
using NLog;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.Expressions
{
    public class DalritorErrorListener : BaseErrorListener
    {
        private readonly ILogger _logger;
        private readonly List<ExpressionError> _errors = new List<ExpressionError>();

        public DalritorErrorListener(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// The live list is returned, so errors build up across every parse that shares this
        /// listener.
        /// </summary>
        public List<ExpressionError> Errors => _errors;

        public override void SyntaxError(IRecognizer recognizer, IToken offendingSymbol, int line,
            int charPositionInLine,
            string msg, RecognitionException e)
        {
            Errors.Add(new ExpressionError(ExpressionErrorSource.Syntax,
                msg, new Position
                {
                    Start = new Point {Line = line, Char = charPositionInLine},
                    End = new Point {Line = line, Char = charPositionInLine + 1}
                }, ValidationResultLevel.Error));
        }
    }
}
