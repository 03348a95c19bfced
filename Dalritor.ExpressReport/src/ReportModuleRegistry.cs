/*
 * StructureMap registrations for the report module and its services.
 */
using StructureMap;

namespace Dalritor.ExpressReport
{
    public class ReportModuleRegistry : Registry
    {
        public ReportModuleRegistry()
        {
            // Add, not Use: ReportModule joins any other IModule registrations rather than
            // replacing them.
            For<Dalritor.Core.Module.IModule>().Add<ReportModule>();
            // The remaining services are singletons, so each resolves to one instance per
            // container.
            For<IReportsContextFactory>().Use<ReportsContextFactory>().Singleton();
            For<IExpressReportCreator>().Use<ExpressReportCreator>().Singleton();
            For<IReportFileContextFactory>().Use<ReportFileContextFactory>().Singleton();
            For<IReportFileService>().Use<ReportFileService>().Singleton();
            For<IReportManager>().Use<ReportManager>().Singleton();
            For<IReportGenerator>().Use<ReportGenerator>().Singleton();
        }
    }
}
