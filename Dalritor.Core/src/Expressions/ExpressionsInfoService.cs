/*
 * Looks up expression metadata in `_infos` by rule id, lexem codes, system type or category, and
 * works out parameter types from a parser tree. Lookups match an info item to a rule node through
 * the rule id and the `AtLabel` codes of its lexem children. Parameter type resolution walks up
 * through parent nodes and defers to the matched item's `GetParameterType`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions.ParserStack;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Expressions
{
    public partial class ExpressionsInfoService : IExpressionsInfoService
    {
        /// <summary>
        /// Finds the type expected for a list parameter by asking the enclosing expression that
        /// influences parameter types, using the context one level up. Returns null when no
        /// ancestor matches or when the matched node has rule id 0.
        /// </summary>
        private ExpressionType GetListParameterExpressionTypeFromOutterContext(RulePareserTreeElement element, EntityTypeContext context)
        {
            // `parameterInTreeElement` always stays one level below `parentRuleParserInTree`, so
            // it is the direct child whose position is later looked up.
            RulePareserTreeElement parentRuleParserInTree = element.Parent;
            RulePareserTreeElement parameterInTreeElement = element;
            // Expects an ancestor with rule id 15; the climb stops at the first one.
            while (parentRuleParserInTree.RuleId != 15)
            {
                parentRuleParserInTree = parentRuleParserInTree.Parent;
                parameterInTreeElement = parameterInTreeElement.Parent;
            }

            // From there, climbs until an info item with parameter-type influence and a matching
            // lexem code is found for the node.
            while (parentRuleParserInTree != null)
            {
                ExpressionInfoItem parentInfoAtParameterContext = GetInfoForRuleWithStrictMatchingAndParametersInfluence(parentRuleParserInTree);
                if (parentInfoAtParameterContext != null)
                {
                    break;
                }

                parentRuleParserInTree = parentRuleParserInTree.Parent;
                parameterInTreeElement = parameterInTreeElement.Parent;
            }
            if (parentRuleParserInTree == null)
                return null;

            if (parentRuleParserInTree.RuleId != 0)
            {
                ExpressionType elementType = GetParameterExpressionType(parentRuleParserInTree, parameterInTreeElement, context.GetUpperContext());
                return elementType;
            }
            return null;
        }

        /// <summary>
        /// Uses the first item whose `SystemType` equals the given type and returns its first
        /// operation code. `First` throws if no item matches.
        /// </summary>
        public int GetCode(Type expressionType)
        {
            return _infos.First(it => it.SystemType == expressionType).OperationCodes[0];
        }

        public List<ExpressionCategory> GetCategories()
        {
            return _infos.Select(it => it.Category).Distinct().ToList();
        }

        /// <summary>
        /// Bit-flag test: an item matches only if it has every bit of `value`, so a zero value
        /// matches all items.
        /// </summary>
        public IEnumerable<ExpressionInfoItem> GetExpressionInCategory(ExpressionCategory value)
        {
            return _infos.Where(it => (it.Category & value) == value)
                .Select(it => it);
        }

        /// <summary>
        /// A supporting item matches on rule id alone; otherwise one of the rule's lexem children
        /// must carry one of the item's operation codes.
        /// </summary>
        public ExpressionInfoItem GetWithAnyLexemMatchingOrSupporting(RulePareserTreeElement currentRule)
        {
            return _infos.FirstOrDefault(it => it.RuleId == currentRule.RuleId && 
                                               (it.IsSupporting || 
                                                currentRule.Elements.OfType<LexemPareserTreeElement>().Any(element => it.OperationCodes.Contains(element.AtLabel))));
        }

        public ExpressionInfoItem GetInfoForRuleWithStrictMatchingAndParametersInfluence(RulePareserTreeElement currentRule)
        {
            return _infos.FirstOrDefault(it => it.RuleId == currentRule.RuleId && 
                                               it.ParametersTypeInfluence &&
                                               currentRule.Elements.OfType<LexemPareserTreeElement>().Any(element => it.OperationCodes.Contains(element.AtLabel)));
        }

        public ExpressionInfoItem GetWithLexemMatching(RulePareserTreeElement currentRule, int code)
        {
            return _infos.FirstOrDefault(it => it.RuleId == currentRule.RuleId && it.OperationCodes.Contains(code));
        }

        public ExpressionType GetParameterExpressionType(RulePareserTreeElement parentRule, RulePareserTreeElement parameterRule, EntityTypeContext context)
        {
            ExpressionInfoItem infoItem = GetWithAnyLexemMatchingOrSupporting(parentRule);
            // The position counts only rule children, so lexem children between parameters do not
            // shift the index.
            int index = parentRule.Elements.OfType<RulePareserTreeElement>()
                .IndexOf(it => it == parameterRule, -1);
            return infoItem.GetParameterType(parentRule, index, context);
        }

        private ExpressionType GetDataEntityTypeOfFirstParameter(RulePareserTreeElement element, EntityTypeContext context)
        {
            // If parameter 0 resolves to an entity type, the result is a data entity over that
            // type together with its child types; otherwise it is a data entity of any type.
            ExpressionType elementType = GetExpressionTypeFunction(element, 0, context);
            if (elementType?.GetEntityType() != null)
            {
                return ExpressionType.DataEntityType(ExpressionType.EntityTypeWithChildTypes(elementType?.GetEntityType()?.GetChildTypesAndSelf()));
            }
            return ExpressionType.DataEntityType(ExpressionType.AnyType());
        }
    }
}
