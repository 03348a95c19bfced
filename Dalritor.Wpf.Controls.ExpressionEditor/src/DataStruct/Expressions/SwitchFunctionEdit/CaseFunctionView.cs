/*
 * Wraps one switch case, made of a list of option expressions and a result expression, together
 * with display text for both. The text is computed once in the constructor through the expression
 * converter and the entity type context. It is never recomputed, so later changes to the Options
 * list leave OptionsString stale.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit
{
    public class CaseFunctionView
    {
        private readonly EntityTypeContext _entityTypes;

        public CaseFunctionView(List<Expression> options, Expression result, EntityTypeContext entityTypes, IExpressionConverter expressionConverter)
        {
            Options = options;
            Result = result;
            _entityTypes = entityTypes;

            StringBuilder stringBuilder = new StringBuilder();
            foreach (Expression option in options)
            {
                // The separator goes before every item except the first, so options A, B, C give
                // "A; B; C" and an empty list gives an empty string.
                if (stringBuilder.Length > 0)
                    stringBuilder.Append("; ");
                stringBuilder.Append(expressionConverter.ExpressionSystemToDisplay(option, _entityTypes));
            }
            OptionsString = stringBuilder.ToString();

            ResultString = expressionConverter.ExpressionSystemToDisplay(Result, _entityTypes);
        }

        [Browsable(false)]
        public List<Expression> Options { get; private set; }

        [Browsable(false)]
        public Expression Result { get; private set; }

        [LocalizedDisplayName("SwitchFunction_Options")]
        public string OptionsString { get; private set; }

        [LocalizedDisplayName("SwitchFunction_Result")]
        public string ResultString { get; private set; }
    }
}
