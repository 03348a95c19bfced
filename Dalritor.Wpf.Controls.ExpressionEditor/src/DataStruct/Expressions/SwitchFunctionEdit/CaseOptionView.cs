/*
 * Pairs one option expression with its display text, which is converted once at construction using
 * the given entity type context; the grid shows OptionString, and the raw expression stays in
 * Option for editing.
 */
using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit
{
    public class CaseOptionView
    {
        public CaseOptionView(Expression option, EntityTypeContext entityTypes, IExpressionConverter expressionConverter)
        {
            Option = option;
            OptionString = expressionConverter.ExpressionSystemToDisplay(option, entityTypes);
        }

        [Browsable(false)]
        public Expression Option { get; private set; }

        [LocalizedDisplayName("SwitchFunction_Option")]
        public string OptionString { get; private set; }
    }
}
