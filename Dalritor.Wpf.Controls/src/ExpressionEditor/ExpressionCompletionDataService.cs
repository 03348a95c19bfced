using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime;
using ICSharpCode.AvalonEdit.CodeCompletion;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using Dalritor.Core.Expressions.ParserStack;
using Dalritor.Wpf.Controls.ExpressionEditor.Context;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Builds the completion list of the expression editor from the tokens the parser expects at the
    /// caret, for the core's expression grammar (DalritorExpression.g4): where a name is expected the
    /// properties of the entity type in context are offered, where a keyword or operator is expected
    /// its text, with the description of the function it starts. Suggestions whose type fits the
    /// expected result type come first.
    /// (CompletionDataService.cs, written for another grammar, is left out of the build.)
    /// </summary>
    public class ExpressionCompletionDataService : ICompletionDataService
    {
        private readonly IExpressionsInfoService _expressionsInfoService;
        private readonly IExpressionEntityTypeContextService _expressionEntityTypeContextService;

        public ExpressionCompletionDataService(IExpressionsInfoService expressionsInfoService, IExpressionEntityTypeContextService expressionEntityTypeContextService)
        {
            _expressionsInfoService = expressionsInfoService;
            _expressionEntityTypeContextService = expressionEntityTypeContextService;
        }

        public List<ICompletionData> GetCompletionWindowData(List<PredictionItem> tokens, EntityTypeContext context, ExpressionType resultType)
        {
            var completionData = new List<ICompletionData>();
            // One token type gives its suggestions once, even when several parse paths expect it.
            foreach (var prediction in tokens.GroupBy(it => it.TokenType).Select(it => it.First()))
            {
                if (prediction.TokenType == TokenConstants.Eof)
                    continue;

                if (prediction.TokenType == DalritorLexer.CLOSE_BRACE)
                {
                    completionData.Add(new ExpressionInfoCompletionData("}", "}", true));
                    continue;
                }

                var tree = DalritorParserTree.FromStack(prediction.Stack);
                if (prediction.TokenType == DalritorLexer.SYSTEM_STRING || prediction.TokenType == DalritorLexer.ENCODED_SYSTEM_STRING)
                {
                    var contextStack = _expressionEntityTypeContextService.GetEntityTypeContextStack(context, tree);
                    EntityType type = contextStack.Count > 0 ? contextStack.Peek()?.This : context?.This;
                    if (type != null)
                    {
                        completionData.AddRange(type.GetProperties().Select(property =>
                            new EntityPropertyCompletionData(property, !ExpressionType.IsEmpty(resultType & ExpressionType.PropertyTypeWithChildTypes(property)))));
                    }
                    continue;
                }

                // ANTLR literal names carry single quotes, e.g. "'and'". A token without a fixed text
                // is offered only for strings, as an empty pair of quotes.
                string text = DalritorLexer.DefaultVocabulary.GetLiteralName(prediction.TokenType);
                if (text == null)
                {
                    if (prediction.TokenType != DalritorLexer.STRING)
                        continue;
                    text = "\"\"";
                }
                if (text.StartsWith("'") && text.EndsWith("'"))
                    text = text.Substring(1, text.Length - 2);

                ExpressionInfoItem functionInfo = _expressionsInfoService.GetWithLexemMatching(tree.GetCurrent(), prediction.TokenType);
                completionData.Add(functionInfo == null
                    ? new ExpressionInfoCompletionData(text, false, null)
                    : new ExpressionInfoCompletionData(text, !ExpressionType.IsEmpty(resultType & functionInfo.ExpressionResultType), functionInfo));
            }

            return completionData.OrderByDescending(it => it.Priority)
                                 .ThenBy(it => it.Text)
                                 .ToList();
        }
    }
}
