/*
 * Builds a TextMarkerService for a given document and editor view model. It hands each new service
 * the lexer factory, parser and validator it was constructed with, so all services it creates
 * share those instances.
 */
using ICSharpCode.AvalonEdit.Document;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <inheritdoc />
    public class TextMarkerContextFactory : ITextMarkerContextFactory
    {
        private readonly IDalritorLexerFactory _dalritorLexerFactory;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionValidator _expressionValidator;

        public TextMarkerContextFactory(IDalritorLexerFactory dalritorLexerFactory,
            IExpressionParsing expressionParsing,
            IExpressionValidator expressionValidator)
        {
            _dalritorLexerFactory = dalritorLexerFactory;
            _expressionParsing = expressionParsing;
            _expressionValidator = expressionValidator;
        }

        /// <inheritdoc />
        public TextMarkerService CreateContext(TextDocument document, DalritorExpressionEditorViewModel dalritorExpressionEditorViewModel)
        {
            // A new service is created on each call. The view model passed in lets the service
            // call back into that editor.
            return new TextMarkerService(document, _expressionParsing, _expressionValidator, _dalritorLexerFactory, dalritorExpressionEditorViewModel);
        }
    }
}
