/*
 * Works out which entity types are in scope at a point in an expression, and which grammar path
 * leads to the caret. GetEntityTypeContextStack climbs from the parser tree's current rule to the
 * root. It collects the type names that enclosing rules give through their type-context argument
 * and turns them into a chain of EntityTypeContext objects, each linked to the one below it.
 * GetCurrentStack walks the grammar's ATN by hand over the tokens before the caret, backtracking
 * over alternatives on cloned token streams, and returns the rule boundaries and tokens it passed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Antlr4.Runtime.Atn;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Expressions.ParserStack;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class ExpressionEntityTypeContextService : IExpressionEntityTypeContextService
    {
        /// <summary>
        /// Rules with these ids give a property path on the enclosing type rather than an entity
        /// type name; GetEntityTypeFromRule marks their text with the "$property$" prefix.
        /// </summary>
        private const int IdentifierPathRuleId = 59;
        private const int MemberAccessRuleId = 54;

        /// <summary>
        /// Supplies the tokens that precede the caret and the grammar ATN that GetCurrentStack
        /// walks.
        /// </summary>
        private readonly ITokensLexerService _tokensLexerService;
        /// <summary>
        /// Maps a parse rule to its ExpressionInfoItem, whose TypeContextParameter is the index of
        /// the child that sets a new type context; a null item or a negative value means the rule
        /// sets none.
        /// </summary>
        private readonly IExpressionsInfoService _expressionsInfoService;
        /// <summary>
        /// Gives the data model used to resolve entity type names to entity types.
        /// </summary>
        private readonly IDataStructService _dataStructService;

        public ExpressionEntityTypeContextService(ITokensLexerService tokensLexerService,
            IExpressionsInfoService expressionsInfoService, IDataStructService dataStructService)
        {
            _tokensLexerService = tokensLexerService;
            _expressionsInfoService = expressionsInfoService;
            _dataStructService = dataStructService;
        }

        /// <summary>
        /// Returns a stack with initialContext at the bottom and the innermost type in scope at the
        /// tree's current rule on top; with no tree or no current rule, only initialContext is on
        /// it.
        /// </summary>
        public Stack<EntityTypeContext> GetEntityTypeContextStack(EntityTypeContext initialContext,
            DalritorParserTree parserTree)
        {
            var result = new Stack<EntityTypeContext>();
            result.Push(initialContext);
            if (parserTree?.GetCurrent() == null)
            {
                return result;
            }

            var rule = parserTree.GetCurrent();
            if (rule == null)
            {
                return result;
            }

            var prevRule = rule;
            // Insert(0) while climbing puts outer rules first, so the foreach below pushes them
            // first and inner contexts end up on top.
            var contextMembers = new List<string>();

            while (rule != null)
            {
                var info = _expressionsInfoService.GetWithAnyLexemMatchingOrSupporting(rule);
                // A rule changes the type context only for children after its type-context
                // argument. For example, with TypeContextParameter 0, a cursor under child 2
                // qualifies (2 > 0), but a cursor inside child 0, the argument itself, does not.
                if (info?.TypeContextParameter >= 0)
                {
                    if (rule.Elements.IndexOf(prevRule) > info.TypeContextParameter)
                    {
                        var entityTypeName = GetEntityTypeFromRule(info, rule);
                        if (!string.IsNullOrEmpty(entityTypeName))
                        {
                            contextMembers.Insert(0, entityTypeName);
                        }
                    }
                }

                // prevRule remembers which child of the next ancestor the climb came from; the
                // IndexOf check above relies on it.
                prevRule = rule;
                rule = rule.Parent;
            }

            // Each new context gets the previous top as its parent, so a property entry is
            // resolved against the type pushed just before it.
            foreach (var contextMember in contextMembers)
            {
                // A "$property$" entry names a property of the current top type, and that
                // property's array element type becomes the new context. For example,
                // "$property$Lines" over an Order context pushes the element type of Order.Lines.
                if (contextMember.StartsWith("$property$"))
                {
                    var propElementType = result.Peek().This.GetProperty(contextMember.Replace("$property$", ""))
                        .GetArrayElementType();
                    result.Push(new EntityTypeContext(propElementType, result.Peek()));
                }
                else
                {
                    // Any other entry is an entity type name, looked up in the data model.
                    result.Push(new EntityTypeContext(_dataStructService.GetModel().GetEntityType(contextMember),
                        result.Peek()));
                }
            }

            return result;
        }

        /// <summary>
        /// Descends from rule towards its type-context argument and returns the name found there,
        /// with square brackets trimmed from both ends (for example, "[Customer]" gives
        /// "Customer"). It returns null when the argument child is missing or a rule with info has
        /// a negative TypeContextParameter. Rules without info are passed through when they wrap a
        /// single rule; otherwise their whole text is taken.
        /// </summary>
        private string GetEntityTypeFromRule(ExpressionInfoItem info, RulePareserTreeElement rule)
        {
            var currentInfo = info;
            BasePareserTreeElement current = rule;
            while (true)
            {
                // A token ends the descent, and its text is the name.
                if (current is LexemPareserTreeElement lexem)
                {
                    return lexem.GetText().Trim('[', ']');
                }

                if (current is RulePareserTreeElement r)
                {
                    // A rule without info acts as a wrapper: follow its only rule child, or use
                    // its own text as the name.
                    if (currentInfo == null)
                    {
                        if (r.Elements.Count == 1)
                        {
                            if (r.Elements[0] is RulePareserTreeElement childRule)
                            {
                                current = r.Elements[0];
                                currentInfo = _expressionsInfoService.GetWithAnyLexemMatchingOrSupporting(current as RulePareserTreeElement);
                            }
                            else
                            {
                                if (r.Elements[0] is LexemPareserTreeElement childLexem)
                                {
                                    // Identifier-path and member-access rules yield a property
                                    // reference rather than an entity type name.
                                    return r.RuleId == IdentifierPathRuleId ||
                                           r.RuleId == MemberAccessRuleId
                                        ? "$property$" + r.GetText().Trim('[', ']')
                                        : r.GetText().Trim('[', ']');
                                }
                            }
                        }
                        else
                        {
                            // With several children of which only one is a rule, the token
                            // children are skipped and the rule child is followed; with more than
                            // one rule child, the rule's full text is the name.
                            if (r.Elements.OfType<RulePareserTreeElement>().Count() == 1)
                            {
                                current = r.Elements.OfType<RulePareserTreeElement>().First();
                                currentInfo = _expressionsInfoService.GetWithAnyLexemMatchingOrSupporting(current as RulePareserTreeElement);
                            }
                            else
                            {
                                return r.RuleId == IdentifierPathRuleId ||
                                       r.RuleId == MemberAccessRuleId
                                    ? "$property$" + r.GetText().Trim('[', ']')
                                    : r.GetText().Trim('[', ']');
                            }
                        }
                    }
                    else
                    {
                        if (currentInfo.TypeContextParameter >= 0)
                        {
                            // Step to the type-context argument. If that child is a token,
                            // currentInfo keeps its old value, but the next pass returns the
                            // token's text anyway.
                            current = r.GetChildElement(currentInfo.TypeContextParameter);
                            if (current == null)
                            {
                                return null;
                            }

                            if (current is RulePareserTreeElement childRule)
                            {
                                currentInfo = _expressionsInfoService.GetWithAnyLexemMatchingOrSupporting(childRule);
                            }
                        }
                        else
                        {
                            // A rule with info but no type-context argument yields no name.
                            break;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Simulates the parser from the ATN's first state over the tokens that precede the caret
        /// in code. It returns the path as wrappers for each rule start and stop state passed and
        /// each token matched, plus, once the caret is reached, the state where the next token
        /// would be read.
        /// </summary>
        public List<BaseParserWrapper> GetCurrentStack(string code)
        {
            var tokens = _tokensLexerService.PreceedingTokens(code, out var eof);
            var stack = new List<BaseParserWrapper>();
            Process(_tokensLexerService.GetAtn().states[0],
                new DalritorTokenStream(tokens, 0), stack);
            return stack;
        }

        /// <summary>
        /// Returns Match when the path from state reaches a rule stop or block end with its tokens
        /// matched, Continue when the next token does not fit, and Break once the token before the
        /// caret is consumed; Break unwinds every caller with the stack gathered so far.
        /// Alternatives and epsilon steps run on a cloned token stream and a separate stack list,
        /// which are merged into the caller's only on Match or Break, so a failed attempt leaves no
        /// trace.
        /// </summary>
        private ProcessResult Process(ATNState state, DalritorTokenStream tokens, List<BaseParserWrapper> stack)
        {
            switch (state)
            {
                case RuleStartState rs:
                {
                    stack.Add(new AtnStateWrapper(rs));
                    return Process(rs.Transitions[0].target, tokens, stack);
                }
                // Alternatives are tried in order. On Match, the path after the block end is
                // parsed within the same attempt, and if that continuation fails the next
                // alternative is tried, so a choice is kept only when what follows it also fits.
                case BasicBlockStartState bs:
                {
                    foreach (var transition in bs.Transitions)
                    {
                        var transitionStack = new List<BaseParserWrapper>();
                        var clonedTokens = tokens.Clone();
                        var resulted = Process(transition.target, clonedTokens, transitionStack);
                        if (resulted == ProcessResult.Match)
                        {
                            resulted = Process(bs.endState.Transitions[0].target, clonedTokens, transitionStack);
                            if (resulted == ProcessResult.Break)
                            {
                                stack.AddRange(transitionStack);
                                return resulted;
                            }

                            if (resulted == ProcessResult.Match)
                            {
                                tokens.Apply(clonedTokens);
                                stack.AddRange(transitionStack);
                                return ProcessResult.Match;
                            }
                        }
                        else if (resulted == ProcessResult.Break)
                        {
                            stack.AddRange(transitionStack);
                            return resulted;
                        }
                    }
                    return ProcessResult.Continue;
                }
                // End of a rule: returning Match lets the BasicState that called the rule resume
                // at its follow state.
                case RuleStopState ss:
                {
                    stack.Add(new AtnStateWrapper(ss));
                    return ProcessResult.Match;
                }
                // Returns without following the transition; the block start or loop case that
                // entered the block decides where to go next.
                case BlockEndState s:
                {
                    return ProcessResult.Match;
                }
                // Greedy loops repeat the body (transition 0) until an iteration does not match,
                // then take the exit (transition 1). A failed iteration consumes nothing because
                // the body's block start works on clones.
                case StarLoopEntryState sle:
                {
                    var transitionResult = ProcessResult.Match;
                    if (!sle.nonGreedy)
                    {
                        while (transitionResult == ProcessResult.Match)
                        {
                            transitionResult = Process(sle.Transitions[0].target, tokens, stack);
                        }
                        if (transitionResult == ProcessResult.Break)
                        {
                            return transitionResult;
                        }

                        return Process(sle.Transitions[1].target, tokens, stack);
                    }

                    // Non-greedy loops run the exit transition first, repeating it while it
                    // matches, and then the body.
                    transitionResult = Process(sle.Transitions[1].target, tokens, stack);
                    while (transitionResult == ProcessResult.Match)
                    {
                        transitionResult = Process(sle.Transitions[1].target, tokens, stack);
                    }
                    if (transitionResult == ProcessResult.Break)
                    {
                        return transitionResult;
                    }

                    var entResult = Process(sle.Transitions[0].target, tokens, stack);
                    if (transitionResult == ProcessResult.Break)
                    {
                        return ProcessResult.Break;
                    }

                    return entResult;
                }
                case StarBlockStartState ss:
                {
                    foreach (var transition in ss.Transitions)
                    {
                        var transitionStack = new List<BaseParserWrapper>();
                        var clonedTokens = tokens.Clone();
                        var resulted = Process(transition.target, clonedTokens, transitionStack);
                        if (resulted == ProcessResult.Match)
                        {
                            tokens.Apply(clonedTokens);
                            stack.AddRange(transitionStack);
                            return ProcessResult.Match;
                        }

                        if (resulted == ProcessResult.Break)
                        {
                            stack.AddRange(transitionStack);
                            return resulted;
                        }
                    }
                    return ProcessResult.Continue;
                }
                // Iteration is driven from the StarLoopEntryState case, and block ends return
                // before following their transition, so reaching this state throws.
                case StarLoopbackState loopbackState:
                {
                    throw new ArgumentOutOfRangeException();
                }
                case LoopEndState les:
                {
                    return Process(les.Transitions[0].target, tokens, stack);
                }
                case PlusBlockStartState pbs:
                {
                    // The first matching alternative is committed, then alternatives are retried
                    // from the new position until none matches, and parsing continues past the
                    // block end. For example, for (a|b)+ over "a b c", a matches, then b, then c
                    // fits neither, so parsing resumes after the block at c.
                    foreach (var transition in pbs.Transitions)
                    {
                        var transitionStack = new List<BaseParserWrapper>();
                        var clonedTokens = tokens.Clone();
                        var resulted = Process(transition.target, clonedTokens, transitionStack);
                        if (resulted == ProcessResult.Match)
                        {
                            tokens.Apply(clonedTokens);
                            stack.AddRange(transitionStack);
                            var initialSucceeded = true;
                            while (initialSucceeded)
                            {
                                initialSucceeded = false;
                                foreach (var transitionInner in pbs.Transitions)
                                {
                                    var transitionInnerStack = new List<BaseParserWrapper>();
                                    var clonedTokensInner = tokens.Clone();
                                    resulted = Process(transitionInner.target, clonedTokensInner,
                                        transitionInnerStack);
                                    if (resulted == ProcessResult.Match)
                                    {
                                        initialSucceeded = true;
                                        tokens.Apply(clonedTokensInner);
                                        stack.AddRange(transitionInnerStack);
                                        break;
                                    }

                                    if (resulted == ProcessResult.Break)
                                    {
                                        stack.AddRange(transitionInnerStack);
                                        return resulted;
                                    }
                                }
                            }

                            return Process(pbs.endState.Transitions[0].target, tokens, stack);
                        }

                        if (resulted != ProcessResult.Break) continue;
                        stack.AddRange(transitionStack);
                        return resulted;
                    }
                    return ProcessResult.Continue;
                }
                case PlusLoopbackState ls:
                {
                    // nonGreedy picks transition 0 and otherwise transition 1.
                    return ls.nonGreedy ? Process(ls.Transitions[0].target, tokens, stack) : Process(ls.Transitions[1].target, tokens, stack);
                }
                case BasicState basicState:
                {
                    // A basic state follows its single transition.
                    var transition = basicState.Transitions[0];
                    // Epsilon transitions include rule calls: the called rule is parsed on a
                    // clone, and on Match the consumed tokens are committed and parsing resumes at
                    // the rule's follow state.
                    if (transition.IsEpsilon)
                    {
                        var transitionStack = new List<BaseParserWrapper>();
                        var clonedTokens = tokens.Clone();
                        var resulted = Process(transition.target, clonedTokens, transitionStack);
                        if (resulted == ProcessResult.Break)
                        {
                            stack.AddRange(transitionStack);
                            return resulted;
                        }
                        if (resulted == ProcessResult.Match)
                        {
                            stack.AddRange(transitionStack);
                            tokens.Apply(clonedTokens);
                        }

                        if (resulted == ProcessResult.Match && transition is RuleTransition rt)
                        {
                            {
                                return Process(rt.followState, tokens, stack);
                            }
                        }

                        return resulted;
                    }

                    switch (transition)
                    {
                        case AtomTransition at:
                        {
                            // A token matches when its type equals the label; it is then recorded
                            // and consumed.
                            var token = tokens.Peek();
                            if (token.Type == at.label)
                            {
                                stack.Add(new LexemStateWrapper(token));
                                tokens.PopNext();
                                // After the token before the caret is consumed, the state to be
                                // entered next is recorded and Break stops the whole walk, so the
                                // stack ends where the next token would be read.
                                if (tokens.AtCaret())
                                {
                                    stack.Add(new AtnStateWrapper(transition.target));
                                    return ProcessResult.Break;
                                }

                                return Process(transition.target, tokens, stack);
                            }

                            return ProcessResult.Continue;
                        }
                        case SetTransition snt:
                        {
                            // Works like an atom transition, but the token may have any type in
                            // the transition's label set.
                            var token = tokens.Peek();
                            foreach (var label in snt.Label.ToList())
                            {
                                if (token.Type == label)
                                {
                                    stack.Add(new LexemStateWrapper(token));
                                    tokens.PopNext();
                                    if (tokens.AtCaret())
                                    {
                                        stack.Add(new AtnStateWrapper(transition.target));
                                        return ProcessResult.Break;
                                    }

                                    return Process(transition.target, tokens, stack);
                                }
                            }

                            return ProcessResult.Continue;
                        }
                        default: throw new System.InvalidOperationException();
                    }
                }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
