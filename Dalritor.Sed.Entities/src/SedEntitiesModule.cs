/*
 * Defines a securable module that hands the security service to its base and keeps a
 * data-structure service. When asked, it registers creators for four entity types with the model
 * entity factory, then lets the base register its own. The list-view and initialization overrides
 * only call the base.
 */
using Dalritor.Core.DataStruct.Modules;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Core.Module;
using Dalritor.Core.Security;

namespace Dalritor.Sed.Entities
{
    public class SedEntitiesModule : CoreSecurableModule
    {
        private readonly IDataStructService _dataStructService;
        public SedEntitiesModule(ISecurityService securityService, IDataStructService dataStructService) : base(securityService)
        {
            _dataStructService = dataStructService;
        }
        /// <summary>
        /// The expression body builds a new ModuleInfo on every read of this property.
        /// </summary>
        public override IModuleInfo ModuleInfo => new ModuleInfo("SedEntitiesModule", "Объекты СЭД");
        public override void RegisterEntityCreators(IModelEntityFactory factory)
        {
            factory.RegisterNewCreator<OrgStructure.BaseOrgStructureElement>();
            factory.RegisterNewCreator<Documents.BazovayaKartochkaDokumenta>();
            factory.RegisterNewCreator<Documents.BazovoePisjmo>();
            factory.RegisterNewCreator<Documents.VhodyascheePisjmo>();
            // The base registration runs after the module's own four creators have been
            // registered.
            base.RegisterEntityCreators(factory);
        }
        public override void RegisterCustomListViews(ICustomListViewsProvider listViewsProvider)
        {
            base.RegisterCustomListViews(listViewsProvider);
        }
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
