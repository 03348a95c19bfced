/*
 * Grid of CaseOptionView rows whose commands come from ExpressGridCaseOptionsCommandProvider. Init
 * must run before those commands are needed, because it creates that provider with the case type
 * and entity context. The provider reads AllowMultiOptions to decide whether adding is enabled.
 */
using System.Windows;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Controls.Express;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit
{
    public class ExpressGridCaseOptionsControl : ExpressGridControl<CaseOptionView>
    {
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionConverter _expressionConverter;

        public ExpressGridCaseOptionsControl(IExpressionEditorFactory expressionEditorFactory, IExpressionConverter expressionConverter)
        {
            _expressionEditorFactory = expressionEditorFactory;
            _expressionConverter = expressionConverter;
        }

        public bool AllowMultiOptions { get; set; }

        public void Init(ExpressionType caseType, EntityTypeContext entityTypes)
        {
            CommandProvider = new ExpressGridCaseOptionsCommandProvider(_expressionEditorFactory, this, caseType, entityTypes, _expressionConverter);
        }

        protected override void OnDataSetChanged()
        {
            base.OnDataSetChanged();

            // Applied after the base handling each time the data set changes, so the headers stay
            // hidden after every reload.
            GridView.OptionsView.ShowColumnHeaders = false;
        }
    }
}
