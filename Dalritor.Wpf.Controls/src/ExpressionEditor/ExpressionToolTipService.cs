/*
 * Builds the tooltip text for whatever the expression editor reports under the pointer. A string
 * is returned as is, and a parser token is handled by its type. For identifiers, link GUIDs and
 * context keywords, the document text up to the end of the token is parsed again into a stack and
 * then a tree. From that tree the context service builds a stack of entity-type contexts, and its
 * top supplies the type or property that gets described. Other tokens are looked up in the
 * expression info service through the parser tree passed in by the caller.
 */
using System.Collections.Generic;
using System.Linq;
using Antlr4.Runtime;
using ICSharpCode.AvalonEdit.Document;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Expressions.ParserStack;
using Guid = System.Guid;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
  public class ExpressionToolTipService : IExpressionToolTipService
  {
    #region Constructor
    /// <summary>
    /// The four services are the only state, so one instance can serve any number of GetToolTip
    /// calls.
    /// </summary>
    public ExpressionToolTipService(
      IExpressionEntityTypeContextService expressionEntityTypeContextService,
      IDataStructService dataStructService, 
      IEntityManager entityManager, 
      IExpressionsInfoService expressionsInfoService)
    {
      _expressionEntityTypeContextService = expressionEntityTypeContextService;
      _dataStructService = dataStructService;
      _entityManager = entityManager;
      _expressionsInfoService = expressionsInfoService;
    }
    #endregion

    /// <summary>
    /// toolTip is either ready text or an ANTLR token, document is the editor text, and parserTree
    /// is used only by the default branch. Callers get null when nothing applies, and an empty
    /// string when a token type has no text.
    /// </summary>
    public string GetToolTip(object toolTip, TextDocument document, EntityTypeContext entityTypeContext, DalritorParserTree parserTree)
    {
      if (toolTip is string)
      {
        return toolTip.ToString();
      }
      
      // Any object that is neither a string nor an IToken produces no tooltip.
      var token = toolTip as IToken;
      if (token == null)
      {
        return null;
      }

      switch (token.Type)
      {
        case DalritorWalkerParser.STARID:
        case DalritorWalkerParser.ID:
        {
          // ANTLR columns are 0-based and AvalonEdit columns are 1-based, so adding the length
          // plus one gives the position just past the token. For example, a token at column 4 with
          // length 3 fills 1-based columns 5 to 7, so the offset points at column 8.
          var tokenOffset = document.GetOffset(token.Line, token.Column + token.Text.Length + 1);
          var expression = document.GetText(0, tokenOffset);
          // Only the text up to the hovered token is parsed, so the stack describes the state at
          // that point rather than at the end of the expression.
          var stack = _expressionEntityTypeContextService.GetCurrentStack(expression);
          var currentTree =  DalritorParserTree.FromStack(stack);
          // The token is searched in the rebuilt prefix tree, not in parserTree, and a miss ends
          // with no tooltip.
          var lexem = currentTree.SearchToken(token);
          if (lexem == null) return null;

          var mainRule = lexem.Parent;
          // A first-level table identifier names an entity type directly, and its brackets are
          // removed before lookup ("[Order]" becomes "Order"). If no type matches, the idTable
          // check below returns null.
          if (mainRule.RuleId == DalritorParser.RULE_idTableFirstLevel)
          {
            var entityType = _dataStructService.GetModel().GetEntityType(token.Text.Replace("[", "").Replace("]", ""));
            if (entityType != null)
            {
              return string.Format("Тип: {0}({1}/{2})\r\n{3}\r\n", entityType.GetCaption(), entityType.Name, entityType.Id, entityType.Description);
            }
          }
          if (mainRule.RuleId != DalritorParser.RULE_idTable)
            return null;

          
          // The top of this stack is the context at the token. Each case below reads one of its
          // parts: This, Container, LinkChild, LinkParent or Parameters.
          var entityTypeContextStack = _expressionEntityTypeContextService.GetEntityTypeContextStack(entityTypeContext, currentTree);

          if (mainRule.Parent.RuleId == DalritorParser.RULE_idTableParent)
          {
            // The name is the texts of the parent's elements up to and including mainRule, joined
            // with no separator and stripped of brackets. For example, "[A]" followed by "[B]"
            // gives "AB".
            var propertyName = string.Join("",
              mainRule.Parent.Elements
                .TakeWhile(it => it != mainRule)
                .Union(new[] {mainRule})
                .Select(stackElement => stackElement.GetText())).Replace("[", "").Replace("]", "");

           
            var idExpression = mainRule.Parent;
            // A break in any case below leaves this switch and ends in the null return after the
            // if/else.
            switch (idExpression.Parent.RuleId)
            {
              case DalritorParser.RULE_idTableParentWarning:
                // The warning form must have the IDTABLERESOLVEMINUS token first and a lexem third
                // whose text is the number of levels to step back.
                if (idExpression.Parent.Elements.Count < 3 ||
                    !(idExpression.Parent.Elements[0] is LexemPareserTreeElement) ||
                    ((LexemPareserTreeElement) idExpression.Parent.Elements[0]).Token.Type !=
                    DalritorParser.IDTABLERESOLVEMINUS ||
                    !(idExpression.Parent.Elements[2] is LexemPareserTreeElement))
                {
                  break;
                }

                // Each level pops one context. With three contexts and a count of 2, one context
                // is left and its This type resolves the property. Running out of contexts while
                // popping, or ending with none, gives null.
                var countToremove = int.Parse(((LexemPareserTreeElement) idExpression.Parent.Elements[2]).GetText());
                for (int i = 0; i < countToremove; i++)
                {
                  if (entityTypeContextStack.Count > 0)
                  {
                    entityTypeContextStack.Pop();
                  }
                  else
                  {
                    return null;
                  }
                }

                if (entityTypeContextStack.Count == 0)
                {
                  return null;
                }

                if (entityTypeContextStack.Peek() == null)
                {
                  break;
                }

                var warningProperty = entityTypeContextStack.Peek().This.GetProperty(propertyName);
                if (warningProperty == null)
                {
                 break;
                }

                return GetToolTipForProperty(warningProperty);

              // The set form is resolved by its first token: IDTABLERESOLVEAT searches the
              // LinkChild type, IDTABLERESOLVEHASH searches LinkParent, and any other token gives
              // no tooltip.
              case DalritorParser.RULE_idTableParentSet:
                if (!idExpression.Parent.Elements.Any() || !(idExpression.Parent.Elements[0] is LexemPareserTreeElement))
                  break; 

                var atToken = ((LexemPareserTreeElement)idExpression.Parent.Elements[0]).Token;
                switch (atToken.Type)
                {
                  case DalritorParser.IDTABLERESOLVEAT:
                    {
                      var atAssignedProperty = entityTypeContextStack.Peek().LinkChild.GetProperty(propertyName);
                      if (atAssignedProperty != null)
                      {
                        return GetToolTipForProperty(atAssignedProperty);
                      }
                    }
                    break;
                  case DalritorParser.IDTABLERESOLVEHASH:
                    {
                      var hashAssignedProperty = entityTypeContextStack.Peek().LinkParent.GetProperty(propertyName);
                      if (hashAssignedProperty != null)
                      {
                        return GetToolTipForProperty(hashAssignedProperty);
                      }
                    }
                    break;
                }
                break;
              // Table variables are looked up among the properties of the context's Parameters
              // type.
              case DalritorParser.RULE_idTableParentTableVariable:
                {
                  var @param = entityTypeContextStack.Peek().Parameters.GetProperty(propertyName);
                  if (@param != null)
                  {
                    return GetToolTipForProperty(@param);
                  }
                }
                break;
              case DalritorParser.RULE_idTableParentParent:
                // An empty name means the parent marker alone was hovered, so the container type
                // itself is described. Otherwise a property of the container is described, and a
                // missing container gives nothing.
                if (string.IsNullOrEmpty(propertyName))
                {
                  var entityType = entityTypeContextStack.Peek().Container;
                  if (entityType != null)
                  {
                    return GetToolTipForEntityType(entityType);
                  }
                }
                else
                {
                  var parentProperty = entityTypeContextStack.Peek().Container?.GetProperty(propertyName);
                  if (parentProperty != null)
                  {
                    return GetToolTipForProperty(parentProperty);
                  }
                }
                break;
              // Both This forms resolve against the current context's own type.
              case DalritorParser.RULE_idTableParentThisTotal:
              case DalritorParser.RULE_idTableParentThis:
                var thisProperty = entityTypeContextStack.Peek().This.GetProperty(propertyName);
                if (thisProperty != null)
                {
                  return GetToolTipForProperty(thisProperty);
                }
                break;
            }
          }
          else
          {
            // Without an idTableParent rule, the raw token text, brackets included, is used as the
            // property name on This.
            var tableProperty = entityTypeContextStack.Peek().This.GetProperty(token.Text);
            if (tableProperty != null)
            {
              return GetToolTipForProperty(tableProperty);
            }
          }
          return null;
        }
        case DalritorParser.LINK:
        {
          var tokenOffset = document.GetOffset(token.Line, token.Column + token.Text.Length + 1);
          var expression = document.GetText(0, tokenOffset);
          var stack = _expressionEntityTypeContextService.GetCurrentStack(expression);
          var currentTree = DalritorParserTree.FromStack(stack);
          var newReferenceToken = currentTree.SearchToken(token);
          if (newReferenceToken == null) return null;

          var rule = newReferenceToken.Parent;
          // The LINK token text must parse as a GUID, which identifies the referenced entity. The
          // tooltip is the entity's ToString, fetched with only "Name" requested.
          var referenceId = Guid.Parse(token.Text);

          switch (rule.RuleId)
          {
            case DalritorParser.RULE_newValue:
              // In newValue the fourth element holds the class name. When that type exists, it is
              // passed as the lookup type and a missing entity gives null. Only a missing or
              // unknown class name falls through to the untyped lookup below.
              if (rule.Elements.Count >= 4)
              {
                var className = rule.Elements[3].GetText();
                if (!string.IsNullOrEmpty(className))
                {
                  var entityType = _dataStructService.GetModel().GetEntityType(className);
                  if (entityType != null)
                  {
                    var linkedEntity = _entityManager.GetEntity(new ModelEntityUniqueIdentifierGuid(referenceId), entityType, false, false, new List<string> { "Name" });
                    if (linkedEntity == null) return null;
                    return linkedEntity.ToString();
                  }
                }
              }

              var linkedThisEntity = _entityManager.GetEntity(new ModelEntityUniqueIdentifierGuid(referenceId), null, false, false, new List<string> { "Name" });
              if (linkedThisEntity == null) return null;
              return linkedThisEntity.ToString();

            // The current-value form carries no class name, so the entity is fetched without a
            // type.
            case DalritorParser.RULE_newValueCurrent:
              var linkedCurrentEntity = _entityManager.GetEntity(new ModelEntityUniqueIdentifierGuid(referenceId), null, false, false, new List<string> { "Name" });
              if (linkedCurrentEntity == null) return null;
              return linkedCurrentEntity.ToString();

            case DalritorParser.RULE_newValueVariable:
            case DalritorParser.RULE_newValueVariableAssignment:
              // Variable forms keep the class name in the third element, and the type goes in the
              // last argument instead. Without a usable class name the branch breaks, so the
              // result is an empty string.
              if (rule.Elements.Count >= 3)
              {
                var className = rule.Elements[2].GetText();
                if (!string.IsNullOrEmpty(className))
                {
                  var entityType = _dataStructService.GetModel().GetEntityType(className);
                  if (entityType != null)
                  {
                    var linkedEntity = _entityManager.GetEntity(new ModelEntityUniqueIdentifierGuid(referenceId), null, false, false, new List<string> { "Name" }, entityType);
                    return linkedEntity?.ToString();
                  }
                }
              }
              break;

          }

        }
        break;
        default:
          // Keywords and operators are described by the expression entry that matches or supports
          // the rule containing the token. This lookup uses the caller's full tree rather than a
          // reparsed prefix.
          var tokenElement = parserTree.SearchToken(token);
          if (tokenElement != null)
          {
            var expressionDescription = _expressionsInfoService.GetWithAnyLexemMatchingOrSupporting(tokenElement.Parent);
            if (expressionDescription != null)
            {
              return expressionDescription.FullDescription;
            }
          }
          break;
        // These token types end with an empty tooltip.
        case 210:
        case 216:
        case 217:
        case 218:
        case 219:
        case 237:
          break;
        // Type and array keywords get fixed labels without any lookup.
        case DalritorParser.TYPEDATA:
          return "Тип данных";
        case DalritorParser.ARRAYTYPE:
        case DalritorParser.ARRAYDATATYPE:
          return "Массив";
        // A context command is described by the This type of the context at that point. The prefix
        // is parsed the same way as for identifiers.
        case DalritorParser.CONTEXTCOMMANDSTD:
        case DalritorParser.CONTEXTCOMMANDLITE:
          var contextCommandTokenOffset = document.GetOffset(token.Line, token.Column + token.Text.Length + 1);
          var contextCommandExpression = document.GetText(0, contextCommandTokenOffset);
          var contextCommandStack = _expressionEntityTypeContextService.GetCurrentStack(contextCommandExpression);
          var contextCommandCurrentTree = DalritorParserTree.FromStack(contextCommandStack);
          var contextCommandEntityType = _expressionEntityTypeContextService.GetEntityTypeContextStack(entityTypeContext, contextCommandCurrentTree).Peek().This;
          return string.Format("Тип: {0}({1}/{2})\r\n{3}\r\n", contextCommandEntityType.GetCaption(), contextCommandEntityType.Name, contextCommandEntityType.Id, contextCommandEntityType.Description);

        // The at-sign link is described by the LinkChild type of the current context.
        case DalritorParser.LINKATSIGN:
          var linkToEntityTokenOffset = document.GetOffset(token.Line, token.Column + token.Text.Length + 1);
          var linkToEntityExpression = document.GetText(0, linkToEntityTokenOffset);
          var linkToEntityStack = _expressionEntityTypeContextService.GetCurrentStack(linkToEntityExpression);
          var linkToEntityTree = DalritorParserTree.FromStack(linkToEntityStack);
          var linkToEntityEntityType = _expressionEntityTypeContextService.GetEntityTypeContextStack(entityTypeContext, linkToEntityTree).Peek().LinkChild;
          return string.Format("Тип: {0}({1}/{2})\r\n{3}\r\n", linkToEntityEntityType.GetCaption(), linkToEntityEntityType.Name, linkToEntityEntityType.Id, linkToEntityEntityType.Description);

        // The hash link is described by the LinkParent type of the current context.
        case DalritorParser.LINKHASH:
          var linkToParentTokenOffset = document.GetOffset(token.Line, token.Column + token.Text.Length + 1);
          var linkToParentExpression = document.GetText(0, linkToParentTokenOffset);
          var linkToParentStack = _expressionEntityTypeContextService.GetCurrentStack(linkToParentExpression);
          var linkToParentTree = DalritorParserTree.FromStack(linkToParentStack);
          var linkToParentEntityType = _expressionEntityTypeContextService.GetEntityTypeContextStack(entityTypeContext, linkToParentTree).Peek().LinkParent;
          return string.Format("Тип: {0}({1}/{2})\r\n{3}\r\n", linkToParentEntityType.GetCaption(), linkToParentEntityType.Name, linkToParentEntityType.Id, linkToParentEntityType.Description);
        
        // The parameters keyword is described by the context's Parameters type, using the shared
        // entity-type layout.
        case DalritorParser.PARAMETERS:
          var parametersTokenOffset = document.GetOffset(token.Line, token.Column + token.Text.Length + 1);
          var parametersExpression = document.GetText(0, parametersTokenOffset);
          var parametersStack = _expressionEntityTypeContextService.GetCurrentStack(parametersExpression);
          var parametersTree = DalritorParserTree.FromStack(parametersStack);
          var parametersEntityType = _expressionEntityTypeContextService.GetEntityTypeContextStack(entityTypeContext, parametersTree).Peek().Parameters;
          return GetToolTipForEntityType(parametersEntityType);

      }
      // Reached through any break that leaves the outer switch. The identifier branch never gets
      // here, because it always returns itself.
      return "";
    }

    /// <summary>
    /// The property's own string form comes first, followed by its description on the next line.
    /// </summary>
    private string GetToolTipForProperty(IRuntimePropertyInfo property)
    {
      return string.Format("Свойство: {0}\r\n{1}\r\n", property, property.Description);
    }

    /// <summary>
    /// Gives the caption, then name and id in parentheses, then the description. The first-level
    /// table case and the context and link keyword cases build this same text inline.
    /// </summary>
    private string GetToolTipForEntityType(EntityType entityType)
    {
      return string.Format("Тип: {0}({1}/{2})\r\n{3}\r\n", entityType.GetCaption(), entityType.Name, entityType.Id, entityType.Description);
    }

    #region Fields
    private readonly IExpressionEntityTypeContextService _expressionEntityTypeContextService;
    private readonly IDataStructService _dataStructService;
    private readonly IEntityManager _entityManager;
    private readonly IExpressionsInfoService _expressionsInfoService;
    #endregion
  }
}
