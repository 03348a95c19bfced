/*
 * Report module for the core module system. It registers the factory for fake report entities,
 * which carries the expression services, and refreshes the report manager when the module is
 * initialized.
 */
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Modules;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Module;
using Dalritor.Core.Security;

namespace Dalritor.ExpressReport
{
    public sealed class ReportModule : CoreSecurableModule
    {
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IReportManager _reportManager;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;

        public ReportModule(ISecurityService securityService, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IReportManager reportManager, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator) : base(securityService)
        {
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _reportManager = reportManager;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new ModuleInfo.
        /// </summary>
        public override IModuleInfo ModuleInfo => new ModuleInfo("ReportModule", "Модуль сущностей отчётов");

        public override void RegisterEntityCreators(IModelEntityFactory factory)
        {
            // The fake report entity creator is registered before the base class registers its own
            // creators.
            factory.RegisterCreator(new FakeReportEntityCreator(_expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator));
            base.RegisterEntityCreators(factory);
        }

        public override void Initialize()
        {
            // Initialization only reloads the report manager; no other state is prepared here.
            _reportManager.Refresh();
        }
    }
}
