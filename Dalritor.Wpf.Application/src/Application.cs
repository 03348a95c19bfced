/*
 * Starts the WPF desktop application. Main registers NLog and Infragistics components, hooks
 * domain-wide exception logging and sets the Aspose license. It then builds a StructureMap
 * registry from the core, query builder, report, notification, Toir, Sed and WPF control module
 * registries, adds ProductInfoService, and passes the registry to the start-up Application before
 * calling LoginAndRun. Exceptions that escape LoginAndRun are logged and rethrown, and other
 * unhandled exceptions in the domain are logged by the handler.
 */
using System;
using System.Windows;
using NLog;
using Dalritor.Core;
using Dalritor.Core.Configuration;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder.SQLServer;
using Dalritor.ExpressReport;
using Dalritor.ExpressReport.Gui;
using Dalritor.ExpressReport.Gui.Administration;
using Dalritor.Notifications;
using Dalritor.Notifications.Controls;
using Dalritor.Sed.Entities;
using Dalritor.Toir.Controls;
using Dalritor.Toir.Entities;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Administration;
using Dalritor.Wpf.Controls.AppStart;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.Licensing;
using StructureMap;

namespace Dalritor.Wpf.Application
{
    public static class Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            App.RegisterNLogCustomComponents();
            // The custom NLog components are registered first, so they are in place before the
            // first logger is created.
            _logger = LogManager.GetCurrentClassLogger();
            ApplicationStarter.RegisterInfragisticsComponents();
            // Attached only after _logger is assigned, because the handler calls _logger directly.
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
            AsposeLicenseManager.SetLicense();
            var mainRegistry = CreateMainRegistry();
            // Added after CreateMainRegistry returns, so it becomes part of the root registry
            // handed to the application.
            mainRegistry.For<IProductInfoService>().Use<ProductInfoService>();
            // With OnExplicitShutdown, WPF does not end the process when windows close, such as a
            // login window, and it keeps running until Shutdown is called.
            var application = new Controls.AppStart.Application {ShutdownMode = ShutdownMode.OnExplicitShutdown};
            application.RootRegistry = mainRegistry;
            try
            {
                application.LoginAndRun();
            }
            catch (Exception exception)
            {
                // A bare throw rethrows the same exception with its stack trace after it is
                // logged.
                _logger.Error(exception);
                throw;
            }
        }

        private static Registry CreateMainRegistry()
        {
            Registry registry = new Registry();
            registry.IncludeRegistry<CoreRegistry>();
            // Singleton makes the container share one LocalSettings instance for every ISettings
            // request.
            registry.For<ISettings>().Use<LocalSettings>().Singleton();
            registry.IncludeRegistry<SqlServerQueryBuilderRegister>();
            registry.IncludeRegistry<ReportModuleRegistry>();
            registry.IncludeRegistry<NotificationsModuleRegistry>();
            registry.IncludeRegistry<ToirEntitiesModuleRegistry>();
            registry.IncludeRegistry<ToirEntitiesModuleConsoleRegistry>();
            registry.IncludeRegistry<ToirEntitiesModuleGuiRegistry>();
            registry.IncludeRegistry<SedEntitiesModuleRegistry>();
            registry.IncludeRegistry<WpfControlsRegistry>();
            registry.IncludeRegistry<ExpressionReportGuiRegistry>();
            registry.IncludeRegistry<ExpressReportGuiModuleRegistry>();
            registry.IncludeRegistry<ReportAdministrationGuiRegistry>();

            registry.IncludeRegistry<NotificationControlsRegistry>();
            registry.IncludeRegistry<NotificationAdministrationControlsModuleRegistry>();
            registry.IncludeRegistry<WpfControlsAdministrationRegistry>();
            registry.IncludeRegistry<ToirControlsModuleRegistry>();
            registry.IncludeRegistry<ToirControlsRegistry>();
            // DalritorExpressionEditorFactory wraps another factory. Its constructor receives the
            // instance named "oldExpressionEditorFactory", which must be registered by one of the
            // included registries or resolution fails.
            registry.For<IExpressionEditorFactory>().Use<DalritorExpressionEditorFactory>()
                .Ctor<IExpressionEditorFactory>().IsNamedInstance("oldExpressionEditorFactory");
            return registry;
        }

        private static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so it is cast before being passed to the logger.
            _logger.Error((Exception) e.ExceptionObject);
        }

        private static ILogger _logger;
    }

    /// <summary>
    /// Each property reads ProductInfo.ResourceProductInfo on every access, so nothing is cached
    /// here.
    /// </summary>
    public class ProductInfoService : IProductInfoService
    {
        public string CompanyUrl => ProductInfo.ResourceProductInfo.CompanyUrl;

        public string CompanyEMail => ProductInfo.ResourceProductInfo.CompanyEMail;

        public System.Drawing.Bitmap BackgroundImage => ProductInfo.ResourceProductInfo.BackgroundImage;

        /// <summary>
        /// Built on each read from the resource's begin year, a hyphen and the current local year,
        /// so the range follows the system clock.
        /// </summary>
        public string CopyRightYears
            => "© " + ProductInfo.ResourceProductInfo.CopyRightBeginYear + "-" + DateTime.Now.Year;

        public System.Globalization.CultureInfo Culture => ProductInfo.ResourceProductInfo.Culture;

        public System.Drawing.Bitmap License => ProductInfo.ResourceProductInfo.License;

        public string ProductDescription => ProductInfo.ResourceProductInfo.ProductDescription;

        public string ProductLabel => ProductInfo.ResourceProductInfo.ProductLabel;

        public System.Drawing.Bitmap StartupLogoImage => ProductInfo.ResourceProductInfo.StartupLogoImage;
    }
}
