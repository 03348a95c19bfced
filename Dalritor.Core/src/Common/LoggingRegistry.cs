/*
 * StructureMap registry for the logging services: typed loggers and layout renderers are created
 * fresh on each resolve, one shared log target also serves as the log source, and the transient
 * model log service is forwarded as the general log service.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Logging;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Services;
using StructureMap;

namespace Dalritor.Core.Common
{
    public class LoggingRegistry : Registry
    {
        public LoggingRegistry()
        {
            // Open generic mapping, so ITypedLogger<X> resolves to TypedLogger<X> for any X.
            this.For(typeof (ITypedLogger<>)).Use(typeof (TypedLogger<>)).Transient();

            this.ForConcreteType<UserNameLayoutRenderer>().Configure.Transient();

            this.ForConcreteType<LogsDirLayoutRenderer>().Configure.Transient();

            // A single DalritorLogTarget instance is shared, and ILogSource resolves to that same
            // instance.
            this.ForConcreteType<DalritorLogTarget>().Configure.Singleton();
            this.Forward<DalritorLogTarget, ILogSource>();

            this.For<IModelLogService>().Use<LogService>().Transient();
            this.Forward<IModelLogService, ILogService>();
        }
    }
}
