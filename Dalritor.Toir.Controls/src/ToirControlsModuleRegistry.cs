/*
 * Container registrations for this assembly. The first registry adds the TOiR controls module to
 * the container's set of IModule implementations. The second maps the TOiR command interfaces to
 * their implementations and appends an app command provider and certificate editors and viewers to
 * their collections.
 */
using Dalritor.Core.Module;
using StructureMap;

namespace Dalritor.Toir.Controls
{
    /// <summary>
    /// Регистратор <see cref="IModule"/> для <see cref="Toir"/> .
    /// </summary>
    public class ToirControlsModuleRegistry : Registry
    {
        public ToirControlsModuleRegistry()
        {
            For<IModule>().Add<ToirControlsModule>();
        }
    }

    public class ToirControlsRegistry : Registry
    {
        public ToirControlsRegistry()
        {
            // Singleton makes the container hand the same command instance to every consumer, so
            // the module and anything else resolving IGuiAircraftCommands share one object.
            For<Toir.Entities.Commands.IGuiAircraftCommands>().Use<Commands.GuiAircraftCommands>().Singleton();
            For<Toir.Entities.Commands.IInteractivePlanCommands>().Use<Commands.InteractivePlanCommands>().Singleton();
            For<Toir.Entities.Commands.IDataIntegrationCommands>().Use<Commands.DataIntegrationCommands>().Singleton();
            For<Toir.Entities.Commands.IFinancialsCommands>().Use<Commands.FinancialsCommands>().Singleton();
            // Add, unlike Use, appends another implementation instead of setting the default, so
            // this provider and the editors and viewers below coexist with other registrations of
            // the same interfaces.
            For<Dalritor.Wpf.Controls.AppCommands.IAppCommandProvider>().Add<ToirControlsAppCommandProvider>();

            For<Dalritor.Core.DataStruct.Editors.IRuntimeEditor>().Add<CertificateEditor.CertificateEditor>();
            For<Dalritor.Core.DataStruct.Editors.IRuntimeEditor>().Add<StandardCertificateEditor.StandardCertificateEditor>();

            For<Dalritor.Core.DataStruct.Editors.IRuntimeViewer>().Add<CertificateEditor.CertificateViewer>();
            For<Dalritor.Core.DataStruct.Editors.IRuntimeViewer>().Add<StandardCertificateEditor.StandardCertificateViewer>();
        }
    }
}
