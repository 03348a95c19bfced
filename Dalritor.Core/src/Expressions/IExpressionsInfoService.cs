/*
 * Supplies information about expression types: an int code per Type, categories and the items
 * within them, and lookups of ExpressionInfoItem for a parser rule by lexem match, by strict match
 * or by parameter influence.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions.ParserStack;
using PareserTreeElement = Dalritor.Core.Expressions.ParserStack.RulePareserTreeElement;
using System;


namespace Dalritor.Core.Expressions
{
    public interface IExpressionsInfoService {
        int GetCode(Type expressionType);

        List<ExpressionCategory> GetCategories();
        IEnumerable<ExpressionInfoItem> GetExpressionInCategory(ExpressionCategory value);

        ExpressionInfoItem GetWithAnyLexemMatchingOrSupporting(RulePareserTreeElement currentRule);
        /// <summary>
        /// Resolves the ExpressionType of a parameter from its parent rule and its parameter rule
        /// within an EntityTypeContext.
        /// </summary>
        ExpressionType GetParameterExpressionType(RulePareserTreeElement parentRule,
            RulePareserTreeElement parameterRule, EntityTypeContext context);
        void Initialize();
        ExpressionInfoItem GetInfoForRuleWithStrictMatchingAndParametersInfluence(RulePareserTreeElement currentRule);
        ExpressionInfoItem GetWithLexemMatching(RulePareserTreeElement currentRule, int code);
    }
}
