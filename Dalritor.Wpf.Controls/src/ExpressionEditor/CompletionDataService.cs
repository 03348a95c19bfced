/*
 * Builds the completion entries for the expression editor from the parser's predictions of which
 * tokens may come next. Each prediction's parser stack is rebuilt into a tree. The tree is then
 * walked upward to the nearest rule that the expressions info service knows, and that rule fixes
 * the type expected at the cursor. A stack of entity type contexts derived from the same tree
 * picks what is offered: properties of some entity type, the model's business types, stored
 * entities, item list values or plain keywords. Each entry is flagged by whether its type overlaps
 * the expected type, and the list is sorted by priority and then by text.
 */
using ICSharpCode.AvalonEdit.CodeCompletion;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.ExpressionEditor.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions.ParserStack;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Stateless apart from the injected services, so one instance can serve repeated completion
    /// requests.
    /// </summary>
    public class CompletionDataService : ICompletionDataService
    {
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        /// <summary>
        /// Maps rules in the tree to expression info items, which give parameter types and function
        /// result types.
        /// </summary>
        private readonly IExpressionsInfoService _expressionsInfoService;
        /// <summary>
        /// Turns the parser tree into the stack of entity type contexts that holds This, link,
        /// parameter and container types.
        /// </summary>
        private readonly IExpressionEntityTypeContextService _expressionEntityTypeContextService;
        /// <summary>
        /// Passed to the entries for entity types and containers so they can show icons.
        /// </summary>
        private readonly IEntityIconTable _entityIconTable;

        public CompletionDataService(IDataStructService dataStructService, IEntityManager entityManager, IExpressionsInfoService expressionsInfoService, IExpressionEntityTypeContextService expressionEntityTypeContextService,IEntityIconTable entityIconTable)
        {
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _expressionsInfoService = expressionsInfoService;
            _expressionEntityTypeContextService = expressionEntityTypeContextService;
            _entityIconTable = entityIconTable;
        }

        /// <summary>
        /// The resultType argument is the fallback expected type, used when no enclosing rule with
        /// expression info is found or when that rule gives no parameter type.
        /// </summary>
        public List<ICompletionData> GetCompletionWindowData(List<PredictionItem> tokens, EntityTypeContext context, ExpressionType resultType)
        {
            List<ICompletionData> completionData = new List<ICompletionData>();
            // Despite its name, this becomes true once the first prediction gets past the early
            // checks. Item list values are therefore added at most once per call.
            bool isFirst = false;
            // Only the first prediction of each token type is used. For example, if three NAME
            // predictions arrive with different stacks, only the stack of the first one drives the
            // NAME suggestions.
            foreach (var pr in tokens.GroupBy(it=>it.TokenType).Select(it=>it.First()))
            {
                if (pr.TokenType == -1)
                    continue;

                // GetCurrent on this tree is the innermost rule at the cursor, and the later
                // lookups start from it.
                DalritorParserTree tree = DalritorParserTree.FromStack(pr.Stack);
                ExpressionType currentType;
                // A closing brace is offered as is, before any context or type lookup is done.
                if (pr.TokenType == DalritorLexer.CLOSE_BRACE) 
                {
                    completionData.Add(new ExpressionInfoCompletionData("}", "}",true));
                    continue;
                }

                ExpressionInfoItem info = null;
                // The walk starts at the parent of the current rule. parameterRuleStackParent
                // tracks the child through which the walk arrived, so the parameter type lookup
                // can tell which argument the cursor sits in. If no rule up to the root has info,
                // parameterRule ends up null.
                RulePareserTreeElement parameterRule = tree.GetCurrent().Parent;
                RulePareserTreeElement parameterRuleStackParent = tree.GetCurrent();
                while (parameterRule != null)
                {
                    info = _expressionsInfoService.GetInfoForRuleWithStrictMatchingAndParametersInfluence(parameterRule);
                    if (info != null)
                        break;
                    parameterRuleStackParent = parameterRule;
                    parameterRule = parameterRule.Parent;
                }

                // The stack is built again for every prediction because each one has its own tree.
                // Its top is the context at the cursor.
                Stack<EntityTypeContext> contextStack = _expressionEntityTypeContextService.GetEntityTypeContextStack(context, tree);
                // If the matching rule's parameter type is null, the caller's resultType is used
                // instead. For example, a function whose parameter type is unknown still gets the
                // overall expected type.
                currentType = info != null
                                        ? (_expressionsInfoService.GetParameterExpressionType(parameterRule, parameterRuleStackParent, contextStack.Peek()) ?? resultType)
                                        : resultType;
                if (!isFirst)
                {
                    // GetClosestRule begins at the parent, so the current rule itself is never
                    // taken as the filter item element. The element is only handled when it has
                    // exactly three children.
                    RulePareserTreeElement currentElement = GetClosestRule(tree.GetCurrent(), RulesStackCollector.SET_ITEM_LIST_FILTER_ITEM_ELEMENT);
                    if (currentElement != null && currentElement.Elements.Count == 3)
                    {
                        RulePareserTreeElement element = currentElement.Elements[0] as RulePareserTreeElement;
                        // The search goes down first children through single-child rules until it
                        // reaches ITEM_VALUE. Any rule with more than one child ends it with
                        // nothing found. So A with one child, then B with one child, then
                        // ITEM_VALUE succeeds, but the search fails if B has two children.
                        while (element != null)
                        {
                            if (element.RuleId == RulesStackCollector.ITEM_VALUE)
                            {
                                break;
                            }
                            else if (element.Elements.Count > 1)
                            {
                                element = null;
                                break;
                            }
                            element = element.Elements[0] as RulePareserTreeElement;
                        }
                        // Values are only offered when the item value starts with a
                        // PARAMETER_ELEMENT whose first rule parameter is a PARAMETER.
                        RulePareserTreeElement parameterElement = (element?.Elements.FirstOrDefault()) as RulePareserTreeElement;
                        if (parameterElement?.RuleId == RulesStackCollector.PARAMETER_ELEMENT)
                        {
                            RulePareserTreeElement rule = parameterElement.GetRuleParameter(0);
                            if (rule != null && rule.RuleId == RulesStackCollector.PARAMETER)
                            {
                                EntityType parameterDataType = contextStack.Peek().This;
                                // Brackets are removed so that text such as "[Status]" is looked
                                // up as the property name Status on the This type.
                                string parameterName = rule.GetText().Replace("[", "")
                                                           .Replace("]", "");
                                var prop = parameterDataType.GetProperty(parameterName);
                                if (prop != null)
                                {
                                    IEnumerable<object> itemList = prop.GetItemList();
                                    foreach (object item in itemList)
                                    {
                                        // Each value is wrapped in a constant expression so that
                                        // its ToString gives the text in expression syntax.
                                        var constExpression = new ConstantExpression(item);
                                        completionData.Add(new ItemListCompletionData(constExpression.ToString(), currentType));
                                    }
                                }

                            }
                        }
                    }
                    isFirst = true;
                }

                // Predictions of token type 231 stop here, after the item list step has had its
                // chance to run for the first prediction.
                if (pr.TokenType == 231)
                    continue;

                // For NAME tokens, the rule at the cursor decides whether properties or business
                // types are offered.
                if (pr.TokenType == DalritorLexer.NAME)
                {
                    RulePareserTreeElement rule = tree.GetCurrent();
                    switch (rule.RuleId)
                    {
                        case RulesStackCollector.ENTITY_ROLE_PROPERITY_ID:

                            // A property id that is not directly inside a PARAMETER rule is
                            // completed against the This type of the current context.
                            if (((BasePareserTreeElement)rule).Parent.RuleId != RulesStackCollector.PARAMETER)
                                FillComplitionDataWithProperties(completionData, contextStack.Peek().This, currentType);
                            else
                            {
                                // The text of the siblings before the rule is joined and its
                                // brackets are removed. For example, "[Order]" followed by "."
                                // gives "Order.", which the next step trims to "Order". That
                                // result is then looked up as a property of the base type chosen
                                // below.
                                string expression = String.Join("", ((BasePareserTreeElement)rule).Parent.Elements.TakeWhile(it => it != rule)
                                                                        .Select(stackElement => stackElement.GetText()))
                                                               .Replace("[", "")
                                                               .Replace("]", "");
                                if (expression.EndsWith("."))
                                    expression = expression.Substring(0, expression.Length - 1);
                                // The grandparent rule picks the base type: an outer context,
                                // This, a link child or link parent, Parameters or Container.
                                // Inside this switch, continue skips to the next prediction in the
                                // foreach loop rather than leaving the switch.
                                switch (((BasePareserTreeElement)rule).Parent.Parent.RuleId)
                                {
                                    case RulesStackCollector.CONTEXT_DIFFERENCE_ROLE_PROPERITY:
                                        // The form expected is a MINUS_MINUS lexeme first and a
                                        // lexeme third, the third holding the number of levels to
                                        // go up. Any other shape skips this prediction.
                                        if (((BasePareserTreeElement)rule).Parent.Parent.Elements.Count < 3 ||
                                            !(((BasePareserTreeElement)rule).Parent.Parent.Elements[0] is LexemPareserTreeElement) ||
                                            (((BasePareserTreeElement)rule).Parent.Parent.Elements[0] as LexemPareserTreeElement).Token.Type != DalritorLexer.MINUS_MINUS ||
                                            !(((BasePareserTreeElement)rule).Parent.Parent.Elements[2] is LexemPareserTreeElement))
                                            continue;

                                        // The parsed count is how many contexts are popped from
                                        // the stack. For example, 2 pops two contexts. If the
                                        // stack runs out, the whole method returns null and the
                                        // entries gathered so far are dropped.
                                        int number = int.Parse((((BasePareserTreeElement)rule).Parent.Parent.Elements[2] as LexemPareserTreeElement).GetText());
                                        for (int i = 0; i < number; i++)
                                        {
                                            if (contextStack.Count == 0)
                                                return null;
                                            else
                                                contextStack.Pop();
                                        }
                                        if (contextStack.Count == 0)
                                            return null;
                                        if (contextStack.Peek() == null)
                                            continue;
                                        EntityType contextType = contextStack.Peek().This;
                                        // An empty path lists the properties of the context type
                                        // itself. Otherwise the property's data type becomes the
                                        // type whose properties are offered.
                                        if (!String.IsNullOrEmpty(expression))
                                            contextType = contextType.GetProperty(expression)?.GetDataType(); ;

                                        if (contextType == null)
                                            continue;

                                        FillComplitionDataWithProperties(completionData, contextType, currentType);
                                        break;
                                    case RulesStackCollector.THIS_PROPERTY:
                                        {
                                            EntityType thisContextType = contextStack.Peek().This;
                                            if (!String.IsNullOrEmpty(expression))
                                                thisContextType = thisContextType.GetProperty(expression)?.GetDataType(); ;

                                            if (thisContextType == null)
                                                continue;

                                            FillComplitionDataWithProperties(completionData, thisContextType, currentType);
                                            break;
                                        }
                                    case RulesStackCollector.ENTITY_LINK_PROPERTY:
                                        {
                                            // The first child of the grandparent must be a lexeme,
                                            // and its token type picks the direction. DOT_EQUAL
                                            // uses the link child type and DOT_INTERROGATION the
                                            // link parent type. The two checks are independent of
                                            // each other.
                                            if (!((BasePareserTreeElement)rule).Parent.Parent.Elements.Any() ||
                                    !(((BasePareserTreeElement)rule).Parent.Parent.Elements[0] is LexemPareserTreeElement)) continue;
                                            IToken token = ((LexemPareserTreeElement)((BasePareserTreeElement)rule).Parent.Parent.Elements[0]).Token;
                                            if (token.Type == DalritorLexer.DOT_EQUAL)
                                            {
                                                EntityType link = contextStack.Peek().LinkChild;
                                                if (!String.IsNullOrEmpty(expression))
                                                    link = link.GetProperty(expression)?.GetDataType(); ;
                                                if (link != null)
                                                    FillComplitionDataWithProperties(completionData, link, currentType);

                                            }

                                            if (token.Type == DalritorLexer.DOT_INTERROGATION)
                                            {
                                                EntityType link = contextStack.Peek().LinkParent;
                                                if (!String.IsNullOrEmpty(expression))
                                                    link = link.GetProperty(expression)?.GetDataType(); ;
                                                if (link == null) continue;
                                                FillComplitionDataWithProperties(completionData, link, currentType);
                                            }
                                            break;
                                        }
                                    // A grandparent rule id of 56 completes against the Parameters
                                    // type of the current context.
                                    case 56:
                                        {
                                            EntityType cd = contextStack.Peek().Parameters;
                                            if (!String.IsNullOrEmpty(expression))
                                                cd = cd.GetProperty(expression)?.GetDataType(); ;

                                            if (cd == null)
                                                continue;

                                            FillComplitionDataWithProperties(completionData, cd, currentType);
                                            break;
                                        }
                                    case RulesStackCollector.CONTAINER_PROPERTY:
                                        {
                                            // Container may be null, hence the null-conditional
                                            // lookup here, and a null result skips the prediction.
                                            EntityType cd = contextStack.Peek().Container;
                                            if (!String.IsNullOrEmpty(expression))
                                                cd = cd?.GetProperty(expression)?.GetDataType(); ;

                                            if (cd == null)
                                                continue;

                                            FillComplitionDataWithProperties(completionData, cd, currentType);
                                            break;
                                        }
                                    // PARAMETER_ELEMENT resolves against This, the same way as
                                    // THIS_PROPERTY.
                                    case RulesStackCollector.PARAMETER_ELEMENT:
                                        {
                                            EntityType cd = contextStack.Peek().This;
                                            if (!String.IsNullOrEmpty(expression))
                                                cd = cd.GetProperty(expression)?.GetDataType(); ;

                                            if (cd == null)
                                                continue;

                                            FillComplitionDataWithProperties(completionData, cd, currentType);
                                            break;
                                        }
                                }

                            }
                            break;

                        case RulesStackCollector.ENTITY_RETRIEVE_SL_ID:
                            // Every business type of the context's model is offered. An entry is
                            // flagged as matching when the expected type intersects that entity
                            // type.
                            completionData.AddRange(context.Model.GetBusinessTypes().Select(referenceModelEntityType => new EntityTypeCompletionData(referenceModelEntityType, !ExpressionType.IsEmpty(currentType & ExpressionType.EntityType(referenceModelEntityType)),_entityIconTable)
                                                                                               ).OfType<ICompletionData>());
                            break;


                    }

                }

                else
                {
                    // After a closing parenthesis in a context difference rule, one entry is
                    // offered per container index from 1 to Size minus 1. With Size 3, indexes 1
                    // and 2 are offered, and index 0 is left out.
                    if (pr.TokenType == DalritorLexer.CLOSE_PARENTHESIS)
                    {
                        if (tree.GetCurrent().RuleId == RulesStackCollector.CONTEXT_DIFFERENCE_ROLE_PROPERITY)
                        {
                            EntityTypeContext currentContext = contextStack.Peek();
                            for (int i = 1; i < currentContext.Size; i++)
                            {
                                EntityType type = currentContext.ArrayContainer(i);
                                completionData.Add(new ContainerEntityTypeCompletionData(i, type,true,_entityIconTable));
                            }
                        }
                    }
                    else if (pr.TokenType == DalritorLexer.UID_LITERAL)
                    {
                        RulePareserTreeElement rule = tree.GetCurrent();
                        if (rule.RuleId == RulesStackCollector.ENTITY_ALONE_UID || rule.RuleId == RulesStackCollector.ENTITY_UID)
                        {
                            // Stored entities are only queried when the expected type is specific
                            // and its entity type is a reference type. The query loads only the
                            // name and icon properties and allows every type listed in the
                            // expected type.
                            if (!currentType.Equals(ExpressionType.AnyType()) &&
                                currentType.GetEntityType() != null && currentType.GetEntityType().IsReferenceType)
                            {
                                var options = new RetrieveOptions(currentType.GetEntityType())
                                {
                                    PossibleChildTypes = currentType.ToList(),
				    LoadAllProperties = false
                                };
                                options.AddPropertyToLoad(PropertyNames.NAME);
                                options.AddPropertyToLoad(PropertyNames.ENTITY_ICON);
                                foreach (IEntity entity in _entityManager.GetEntities(options))
                                {
                                    completionData.Add(new EntityCompletionData(entity));
                                }
                            }
                        }
                        // For NOT_UID and UID_IN rules, the entity type comes from the first rule
                        // parameter with its brackets removed, not from the expected type.
                        if (rule.RuleId == RulesStackCollector.ENTITY_NOT_UID || rule.RuleId == RulesStackCollector.ENTITY_UID_IN)
                        {
                            string typeCode = rule.GetRuleParameter(0).GetText()?.Replace("[", "").Replace("]", "");

                            if (!string.IsNullOrEmpty(typeCode))
                            {
                                if (_dataStructService.GetModel().GetEntityType(typeCode) != null &&
                                    _dataStructService.GetModel().GetEntityType(typeCode).IsReferenceType)
                                {
                                    EntityType type = _dataStructService.GetModel().GetEntityType(typeCode);
                                    // The texts of lexemes with token type 236 found in the rule
                                    // are excluded from the results by a Not In filter on UID.
                                    ConstantExpression[] expressions = (from el in rule.Elements.OfType<LexemPareserTreeElement>() where el.Token.Type == 236 select new ConstantExpression(el.Token.Text)).ToArray();
                                    // With no such lexemes, the filter is Expression.Empty and the
                                    // query is not narrowed by UID.
                                    Expression filter = expressions.Length > 0
                                                            ? Expression.Not(Expression.In(Expression.EntityProperty(PropertyNames.UID), expressions))
                                                            : Expression.Empty;
                                    // The entity type and all of its child types may appear in the
                                    // results. As above, only name and icon are loaded.
                                    var options = new RetrieveOptions(type) { Filter = filter, PossibleChildTypes = type.GetChildTypesAndSelf(), LoadAllProperties = false }; 
                                    options.AddPropertyToLoad(PropertyNames.NAME);
                                    options.AddPropertyToLoad(PropertyNames.ENTITY_ICON);
                                    foreach (IEntity entity in _entityManager.GetEntities(options))
                                    {
                                        completionData.Add(new EntityCompletionData(entity,true));
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // Keywords are offered under their literal names from the lexer
                        // vocabulary. ANTLR quotes these in single quotes, for example "'+'", and
                        // the quotes are stripped further down to give "+".
                        string text = DalritorLexer.DefaultVocabulary.GetLiteralName(pr.TokenType);
                        if (text == null)
                        {
                            // A token with no literal name is only offered if it is a string
                            // literal, and then as an empty pair of double quotes. Other unnamed
                            // tokens are skipped.
                            if (pr.TokenType != DalritorLexer.STRING_LITERAL) continue;
                            text = "\"\"";
                        }
                        if (text.StartsWith("'") && text.EndsWith("'"))
                            text = text.Substring(1, text.Length - 2);
                        RulePareserTreeElement rule = tree.GetCurrent();

                        // If no function info matches this lexeme in the current rule, the entry
                        // is shown as not matching and carries no info.
                        ExpressionInfoItem functionInfo = _expressionsInfoService.GetWithLexemMatching(rule, pr.TokenType);
                        if (functionInfo == null)
                        {
                            completionData.Add(new ExpressionInfoCompletionData(text, false, null));
                        }
                        else
                        {
                            completionData.Add(new ExpressionInfoCompletionData(text, !ExpressionType.IsEmpty(currentType & functionInfo.ExpressionResultType), functionInfo));
                        }
                    }

                }
            }

            // Higher priority entries come first, and entries with equal priority are sorted
            // alphabetically by text.
            if (completionData.Count > 0)
                completionData = completionData.OrderByDescending(it => it.Priority)
                                               .ThenBy(it => it.Text)
                                               .ToList();

            return completionData;
        }

        /// <summary>
        /// Every property of the type is added. A property is flagged as matching when the expected
        /// type intersects the property type or any of its child types.
        /// </summary>
        private void FillComplitionDataWithProperties(List<ICompletionData> tempData, EntityType type, ExpressionType currentType)
        {
            tempData.AddRange(type.GetProperties().Select(property => new EntityPropertyCompletionData(property, !ExpressionType.IsEmpty(currentType & ExpressionType.PropertyTypeWithChildTypes(property)))));
        }

        /// <summary>
        /// Only ancestors are searched, starting at the parent. A null start or a search that
        /// reaches the root without a match returns null.
        /// </summary>
        private RulePareserTreeElement GetClosestRule(RulePareserTreeElement startElement, int ruleId)
        {
            RulePareserTreeElement parent = startElement?.Parent;
            while (parent != null)
            {
                if (parent.RuleId == ruleId)
                    return parent;
                parent = parent.Parent;
            }
            return null;
        }
    }
}
