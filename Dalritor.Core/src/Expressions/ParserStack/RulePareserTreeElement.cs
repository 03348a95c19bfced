/*
 * Inner node for one grammar rule, with children kept in insertion order as a mix of token leaves
 * and nested rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime.Atn;

namespace Dalritor.Core.Expressions.ParserStack
{
    public class RulePareserTreeElement : BasePareserTreeElement
    {
        public List<BasePareserTreeElement> Elements { get; } = new List<BasePareserTreeElement>();

        private RuleStartState RuleStartState { get;  }

        public RulePareserTreeElement(RulePareserTreeElement parent, RuleStartState ruleStartState) : base(parent)
        {
            RuleStartState = ruleStartState;
        }

        /// <summary>
        /// The ANTLR rule index of the state this node was opened with.
        /// </summary>
        public int RuleId => RuleStartState.ruleIndex;


        public void AddElement(BasePareserTreeElement element)
        {
            Elements.Add(element);
        }

        public  BasePareserTreeElement GetChildElement(int i)
        {
            // Returns null instead of throwing when i is past the end; a negative i returns the
            // first element.
            return Elements.Skip(i).FirstOrDefault();
        }

        public RulePareserTreeElement GetRuleParameter(int i)
        {
            // Counts rule children only: with children [token, ruleA, token, ruleB],
            // GetRuleParameter(1) returns ruleB.
            return Elements.OfType<RulePareserTreeElement>().Skip(i).FirstOrDefault();
        }

        public override string GetText()
        {
            // The children's texts are joined with no separator.
            return String.Join("", Elements.Select(it => it.GetText()));
        }
    }
}
