/*
 * Grid of CaseFunctionView rows, one per switch case, used by the switch function editor form. The
 * constructor only stores the services. Init passes them, together with the form and the entity
 * type context, to a new ExpressGridSwitchesCommandProvider, which supplies the grid's commands,
 * so Init must be called before the grid is used for editing.
 */
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Express;
using Dalritor.Wpf.Controls.Controls.Interfaces;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions.SwitchFunctionEdit
{
    public class ExpressGridSwitchCasesControl : ExpressGridControl<CaseFunctionView>
    {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IFormManager _formManager;

        public ExpressGridSwitchCasesControl(IUIApplicationService uiApplicationService, IExpressionEditorFactory expressionEditorFactory, IEntityManager entityManager, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IFormManager formManager)
        {
            _uiApplicationService = uiApplicationService;
            _expressionEditorFactory = expressionEditorFactory;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _formManager = formManager;
        }

        public void Init(SwitchFunctionEditorForm form, EntityTypeContext entityTypes)
        {
            // Each call replaces the previous command provider, so calling Init again with another
            // form or entity context makes every later command use those instead.
            CommandProvider = new ExpressGridSwitchesCommandProvider(_uiApplicationService, _expressionEditorFactory, this, form, entityTypes, _entityManager, _expressionEvaluator, _expressionParsing, _expressionConverter, _formManager);
        }

        public bool AllowMultiOptions { get; set; }
    }
}
