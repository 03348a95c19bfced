using System.Linq;
using Antlr4.Runtime;
using ICSharpCode.AvalonEdit.Document;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using Dalritor.Core.Expressions.ParserStack;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Hover text of the expression editor for the core's expression grammar: a text hint is shown as
    /// it is; over a property name, the caption and description of that property of the entity type
    /// in context; over a function keyword or operator, the description of the function.
    /// (ExpressionToolTipService.cs, written for another grammar, is left out of the build.)
    /// </summary>
    public class ExpressionTokenToolTipService : IExpressionToolTipService
    {
        private readonly IExpressionEntityTypeContextService _expressionEntityTypeContextService;
        private readonly IExpressionsInfoService _expressionsInfoService;

        public ExpressionTokenToolTipService(IExpressionEntityTypeContextService expressionEntityTypeContextService, IExpressionsInfoService expressionsInfoService)
        {
            _expressionEntityTypeContextService = expressionEntityTypeContextService;
            _expressionsInfoService = expressionsInfoService;
        }

        public string GetToolTip(object toolTip, TextDocument document, EntityTypeContext entityTypeContext, DalritorParserTree parserTree)
        {
            if (toolTip is string)
                return toolTip.ToString();

            var token = toolTip as IToken;
            var element = token == null ? null : parserTree?.SearchToken(token);
            if (element == null)
                return null;

            if (token.Type == DalritorLexer.SYSTEM_STRING || token.Type == DalritorLexer.ENCODED_SYSTEM_STRING)
            {
                var contextStack = _expressionEntityTypeContextService.GetEntityTypeContextStack(entityTypeContext, parserTree);
                EntityType type = contextStack.Count > 0 ? contextStack.Peek()?.This : entityTypeContext?.This;
                var property = type?.GetProperty(token.Text.Trim('[', ']'), true);
                if (property == null)
                    return null;

                var description = property.GetDescription();
                return string.IsNullOrEmpty(description) ? property.Caption : property.Caption + "\r\n" + description;
            }

            return _expressionsInfoService.GetWithLexemMatching(element.Parent, token.Type)?.FullDescription;
        }
    }
}
