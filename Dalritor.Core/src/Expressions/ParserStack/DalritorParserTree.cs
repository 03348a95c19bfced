/*
 * Builds a tree of rule and token nodes from a flat parser stack. A rule start opens a child under
 * the current node and makes it current, a rule stop returns to the parent, and a token is
 * appended to the current node. FromStack replays the stack in order, so start and stop entries
 * must be balanced. SearchToken then finds a token node by line and column with a depth-first
 * walk.
 */
using System.Collections.Generic;
using Antlr4.Runtime;
using Antlr4.Runtime.Atn;

namespace Dalritor.Core.Expressions.ParserStack
{
    public class DalritorParserTree
    {
        /// <summary>
        /// Cursor pointing at the node that receives new children; it is null before the first
        /// AddRule and after the root rule is finished.
        /// </summary>
        private RulePareserTreeElement _currentPareserTreeElement;

        public RulePareserTreeElement Root { get; set; }

      

        public void AddRule(RuleStartState ruleStartState)
        {
            if (Root == null)
            {
                Root = new RulePareserTreeElement(null, ruleStartState);
                _currentPareserTreeElement = Root;
            }
            else
            {
                var parent = _currentPareserTreeElement;
                var child = new RulePareserTreeElement(parent, ruleStartState);

                parent.AddElement(child);
                _currentPareserTreeElement = child;
            }
        }

        public void FinishRule(RuleStopState ruleStopState)
        {
            // The stop state is not inspected, so this pops whatever rule is current, whichever
            // rule the stop belongs to.
            _currentPareserTreeElement = _currentPareserTreeElement.Parent;
        }

        public void AddLexem(IToken token)
        {
            _currentPareserTreeElement.AddElement(new LexemPareserTreeElement(_currentPareserTreeElement,token));
        }

       

        public RulePareserTreeElement GetCurrent()
        {
            return _currentPareserTreeElement;
        }

      
        public static DalritorParserTree FromStack(List<BaseParserWrapper> stack)
        {
            var result = new DalritorParserTree();
            // Example: [start A, token x, start B, token y, stop B, token z, stop A] gives A{x,
            // B{y}, z}. SuggestLexemStateWrapper entries, and ATN states that are neither starts
            // nor stops, are ignored.
            foreach (var stackElement in stack)
                if (stackElement is AtnStateWrapper atnStateWrapper)
                {
                    if (atnStateWrapper.State is RuleStartState ruleStartState)
                        result.AddRule(ruleStartState);
                    else if (atnStateWrapper.State is RuleStopState ruleStopState) result.FinishRule(ruleStopState);
                }
                else if (stackElement is LexemStateWrapper lexemStateWrapper)
                {
                    result.AddLexem(lexemStateWrapper.Token);
                }

            return result;
        }

        public LexemPareserTreeElement SearchToken(IToken token)
        {
           return SearchToken(token, Root);
        }

        private LexemPareserTreeElement SearchToken(IToken token, RulePareserTreeElement root)
        {
            foreach (var element in root.Elements)
            {
                // The match uses position only (line and column), not type or text. The walk is
                // pre-order, so the first match in tree order wins.
                if (element is LexemPareserTreeElement lexemElement && lexemElement.Token.Column == token.Column 
                                                                    && lexemElement.Token.Line == token.Line)
                {
                    return lexemElement; 
                }

                if(element is RulePareserTreeElement ruleElement)
                {
                    var result = SearchToken(token, ruleElement);
                    if (result != null)
                        return result;
                }
            }
            // A null result makes the calling level keep searching its later siblings.
            return null;
        }
    }
}
