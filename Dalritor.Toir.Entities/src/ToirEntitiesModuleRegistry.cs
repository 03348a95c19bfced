/*
 * A StructureMap registry that wires the ToIR entities module and its services into the container.
 * It adds ToirEntitiesModule to the set of IModule implementations. It maps interfaces for
 * certificate delivery, flight certificates, planning, the UI controllers, specificators and the
 * plan and resource managers to their concrete classes. Every mapping except the module is a
 * default registration via Use, so resolving each interface yields the class named here.
 */
namespace Dalritor.Toir.Entities
{
    using Dalritor.Core.Module;
    using Dalritor.Toir.Algorithms.Plan;
    using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
    using Dalritor.Toir.Entities.Controllers;
    using Dalritor.Toir.Entities.Controllers.AutomaticNewPlanning;
    using Dalritor.Toir.Entities.Controllers.BaseElementOfRealToirObjectStructureList;
    using Dalritor.Toir.Entities.Controllers.CertificateListViewer;
    using Dalritor.Toir.Entities.Controllers.EditCountersAndResources;
    using Dalritor.Toir.Entities.Controllers.EditDetailStructure;
    using Dalritor.Toir.Entities.Controllers.Financials;
    using Dalritor.Toir.Entities.Controllers.InitialDetailDischargeEditor;
    using Dalritor.Toir.Entities.Controllers.InitialDischargeViewer;
    using Dalritor.Toir.Entities.Controllers.InstallAiki;
    using Dalritor.Toir.Entities.Controllers.InteractivePlans;
    using Dalritor.Toir.Entities.Controllers.ResourcesAccountingCard;
    using Dalritor.Toir.Entities.Controllers.SelectStandartCertificate;
    using Dalritor.Toir.Entities.Controllers.StandardDetailDuplicates;
    using Dalritor.Toir.Entities.Controllers.UninstallAiki;
    using Dalritor.Toir.Entities.Logic;
    using Dalritor.Toir.Entities.Logic.Specificator;
    using Dalritor.Toir.Entities.Planning;
    using Dalritor.Toir.Interfaces.Manager;
    using StructureMap;

    public class ToirEntitiesModuleRegistry : Registry
    {
        public ToirEntitiesModuleRegistry()
        {
            // Add rather than Use, so this module joins the other registered IModule
            // implementations instead of replacing a single default.
            this.For<IModule>().Add<ToirEntitiesModule>();
            // The certificate delivery factory and the flight certificate repository are
            // registered ahead of the controllers that may depend on them.
            this.For<IDeliverCertificateAlgorithmFactory>().Use<DeliverCertificateAlgorithmFactory>();
            this.For<IFlightCertificateRepository>().Use<FlightCertificateRepository>();
            this.For<IAutomaticNewPlanningController>().Use<AutomaticNewPlanningController>();

            // Each controller interface gets one default implementation.
            this.For<IBaseElementOfRealToirObjectStructureListController>().Use<BaseElementOfRealToirObjectStructureListController>();
            this.For<ICertificateListViewerController>().Use<CertificateListViewerController>();
            this.For<IEditCountersAndResourcesController>().Use<EditCountersAndResourcesController>();
            this.For<IAddDetailsController>().Use<AddDetailsController>();
            this.For<IEditDetailStructureController>().Use<EditDetailStructureController>();
            // The financials contract resolves to FinancialsController2, not to a class named
            // FinancialsController.
            this.For<IFinancialsController>().Use<FinancialsController2>();
            this.For<IInitialDetailDischargeEditorController>().Use<InitialDetailDischargeEditorController>();
            this.For<IInitialDischargeViewerController>().Use<InitialDischargeViewerController>();
            this.For<IInstallAikiController>().Use<InstallAikiController>();
            this.For<IInteractivePlan2Controller>().Use<InteractivePlan2Controller>();
            this.For<IResourcesAccountingCardController>().Use<ResourcesAccountingCardController>();
            this.For<ISelectStandartCertificateController>().Use<SelectStandartCertificateController>();
            this.For<IStandardDetailDuplicatesController>().Use<StandardDetailDuplicatesController>();
            this.For<IUninstallAikiController>().Use<UninstallAikiController>();
            this.For<IFieldController>().Use<FieldController>();
            this.For<IFlightController>().Use<FlightController>();
            this.For<IShowActualWorkingTimeController>().Use<ShowActualWorkingTimeController>();
            this.For<IHistoricalWorkingTimeController>().Use<HistoricalWorkingTimeController>();
            // The two specificator contracts are separate interfaces with separate
            // implementations, and the GSM one has its own class.
            this.For<ISpecificator>().Use<Specificator>();
            this.For<ISpecificatorGsm>().Use<SpecificatorGsm>();

            // The plan and resource manager contracts come from Dalritor.Toir.Interfaces, so other
            // modules that resolve them get the Toir implementations registered here.
            this.For<IPlanManager>().Use<ToirPlanManager>();
            this.For<IResourceManager>().Use<ToirResourceManager>();
        }
    }
}
