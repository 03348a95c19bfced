/*
 * Describes one expression rule for an editor's parser: its result type, display text, input hints
 * built from lexer token literals, and a type callback for each parameter. The static factories
 * fill every property, reading the display name and description from attributes on an optional
 * type and defaulting a missing parameter list and type function. Callers then resolve types
 * through GetParameterType or GetRealExpressionTypeFunction, passing the parse tree element and
 * entity type context. FullDescription builds multi-line help text from the same data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.Expressions
{
    public class ExpressionInfoItem
    {
        public ExpressionType ExpressionResultType { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public Type SystemType { get; set; }
        public ExpressionCategory Category { get; set; }

        public string FullDescription
        {
            get
            {
                // The first line is caption, name and input suggestion in parentheses, ended by an
                // explicit CRLF; later lines end with AppendLine's environment newline.
                var sb = new StringBuilder($"{ExpressionResultType.GetCaption()} {DisplayName} ({InputSuggestion})\r\n");
                if (!string.IsNullOrEmpty(Description))
                    sb.AppendLine(Description);
                // Each line is the name, an asterisk if required, then " - description" when one
                // exists; a required "count" described as "rows" gives "count*  - rows", and an
                // optional one with no description gives "count ".
                foreach (var parameter in Parameters)
                    sb.AppendLine(
                        $"{parameter.Name}{(parameter.Required ? "* " : " ")}{(!string.IsNullOrEmpty(parameter.Description) ? " - " + parameter.Description : "")}");
                return sb.ToString();
            }
        }

        public string InputSuggestion { get; set; }
        public int[] OperationCodes { get; set; }
        /// <summary>
        /// Supporting items are the ones with no operation codes, as CreateSupporting builds with
        /// an empty array.
        /// </summary>
        public bool IsSupporting => !OperationCodes.Any();
        public bool ParametersTypeInfluence => Parameters.Any();

        public int RuleId { get; set; }

        public int TypeContextParameter { get; set; }

        public List<ExpressionInfoItemParameter> Parameters { get; set; }

        /// <summary>
        /// An index past the declared parameters yields AnyType, so extra arguments stay untyped;
        /// with two parameters, paramNum 2 returns AnyType.
        /// </summary>
        public ExpressionType GetParameterType(ParserStack.RulePareserTreeElement parentRule, int paramNum, EntityTypeContext context)
        {
            if (Parameters.Count > paramNum)
            {
                var item = Parameters[paramNum];
                return item.Type(parentRule,context);
            }
            return ExpressionType.AnyType();
        }

        /// <summary>
        /// Create sets this to a function returning the fixed expressionType when no realType is
        /// given.
        /// </summary>
        public Func<ParserStack.RulePareserTreeElement, EntityTypeContext, ExpressionType> GetRealExpressionTypeFunction
        {
            get;
            set;
        }
        /// <summary>
        /// Looks up the token's literal name in the lexer vocabulary and strips single quotes;
        /// yields null when the vocabulary gives no literal.
        /// </summary>
        private static string GetLiteral(int code)
        {
            return DalritorLexer.DefaultVocabulary.GetLiteralName(code)?.Replace("'", "");
        }
        public static ExpressionInfoItem Create(int ruleId, Type type, ExpressionType expressionType,
            ExpressionCategory expressionCategory, int[] operationCodes, int typeContextParameter = -1,
            List<ExpressionInfoItemParameter> parameters = null,
            Func<ParserStack.RulePareserTreeElement, EntityTypeContext, ExpressionType> realType = null,
            string display = null)
        {
            // Literals are joined with two spaces; string.Join renders a null literal as empty.
            var inputSug = string.Join("  ", operationCodes.Select(GetLiteral));
            // With no type there are no attributes, so DisplayName falls back to the display
            // argument and Description stays null.
            var attrs = type != null ? type.GetCustomAttributes(true) : new object[0];
            var nameAttr = attrs.OfType<LocalizedDisplayNameAttribute>().FirstOrDefault();
            var descrAttr = attrs.OfType<LocalizedDescriptionAttribute>().FirstOrDefault();
            var item = new ExpressionInfoItem
            {
                Category = expressionCategory,
                Description = descrAttr?.Description,
                DisplayName = nameAttr?.DisplayName ?? display,
                ExpressionResultType = expressionType,
                SystemType = type,
                Parameters = parameters ?? new List<ExpressionInfoItemParameter>(),
                InputSuggestion = inputSug,
                RuleId = ruleId,
                TypeContextParameter = typeContextParameter,
                OperationCodes = operationCodes,
                GetRealExpressionTypeFunction =
                    realType ?? ((element, context) => expressionType)
            };

            return item;
        }

        /// <summary>
        /// Wraps the single code in a one-element array and passes no display override.
        /// </summary>
        public static ExpressionInfoItem Create(int ruleId, Type type, ExpressionType expressionType,
            ExpressionCategory expressionCategory, int operationCode, int typeContextParameter = -1,
            List<ExpressionInfoItemParameter> parameters = null,
            Func<ParserStack.RulePareserTreeElement, EntityTypeContext, ExpressionType> realType = null)
        {
            return Create(ruleId, type, expressionType, expressionCategory, new[] {operationCode},
                typeContextParameter, parameters, realType, null);
        }
        public static ExpressionInfoItem CreateSupporting(int ruleId, ExpressionType expressionType,
            ExpressionCategory expressionCategory, int typeContextParameter = -1,
            List<ExpressionInfoItemParameter> parameters = null,
            Func<ParserStack.RulePareserTreeElement, EntityTypeContext, ExpressionType> realType = null)
        {
            // The empty code array makes IsSupporting true and InputSuggestion an empty string.
            return Create(ruleId, null, expressionType, expressionCategory, new int[] {}, typeContextParameter, parameters, realType, null);
        }
    }
}
