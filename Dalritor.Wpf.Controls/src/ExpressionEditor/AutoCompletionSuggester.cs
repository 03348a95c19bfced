using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime.Atn;
using Dalritor.Core.Expressions.ParserStack;
using Dalritor.Wpf.Controls.ExpressionEditor.Context;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Walks the parser's state machine from the state reached at the caret along the transitions
    /// that read no token, and offers every token that a transition there reads.
    /// </summary>
    public class AutoCompletionSuggester : IAutoCompletionSuggester
    {
        private readonly IExpressionEntityTypeContextService _expressionEntityTypeContextService;
        private readonly ITokensLexerService _tokensLexerService;

        public AutoCompletionSuggester(IExpressionEntityTypeContextService expressionEntityTypeContextService,
            ITokensLexerService tokensLexerService)
        {
            _expressionEntityTypeContextService = expressionEntityTypeContextService;
            _tokensLexerService = tokensLexerService;
        }

        /// <summary>
        /// Each item's stack is the path to the caret, then the rules entered and left on the way to
        /// the token, then the token itself.
        /// </summary>
        public List<PredictionItem> GetSuggestions(string text)
        {
            var stack = _expressionEntityTypeContextService.GetCurrentStack(text);
            var atn = _tokensLexerService.GetAtn();
            // The walk ends with the state that follows the last token before the caret; with no
            // token read yet, completion starts at the first rule.
            var caretState = (stack.LastOrDefault() as AtnStateWrapper)?.State;
            if (caretState == null || caretState is RuleStopState)
            {
                caretState = atn.ruleToStartState[0];
                stack = new List<BaseParserWrapper>();
            }
            var result = new List<PredictionItem>();
            Collect(caretState, stack, new HashSet<int>(), result, stack.Count > 0);
            return result;
        }

        private static void Collect(ATNState state, List<BaseParserWrapper> path, HashSet<int> visited,
            List<PredictionItem> result, bool stateInPath)
        {
            if (!visited.Add(state.StateNumber))
            {
                return;
            }
            // Entering and leaving rules is recorded, so the parser tree built from an item's stack
            // ends in the rule that reads the token.
            if (!stateInPath && (state is RuleStartState || state is RuleStopState))
            {
                path = path.Concat(new BaseParserWrapper[] { new AtnStateWrapper(state) }).ToList();
            }
            foreach (var transition in state.Transitions)
            {
                if (transition.IsEpsilon)
                {
                    Collect(transition.target, path, visited, result, false);
                    continue;
                }
                var labels = transition.Label;
                if (labels == null)
                {
                    continue;
                }
                foreach (var tokenType in labels.ToList())
                {
                    var tokenPath = path.Concat(new BaseParserWrapper[] { new SuggestLexemStateWrapper(tokenType) }).ToList();
                    result.Add(new PredictionItem(tokenType, tokenPath));
                }
            }
        }
    }
}
