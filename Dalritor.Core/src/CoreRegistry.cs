/*
 * Sets up the StructureMap container: CoreRegistry pulls in fifteen sub-registries so that one
 * registration covers the core services, and DbRegistry and EntityRegistry map interfaces to
 * concrete classes. Most mappings are singletons, so the container hands every consumer the same
 * instance. The mappings without Singleton use the container's default lifecycle.
 */
using System.Configuration;
using NLog;
using Dalritor.Core.Common;
using Dalritor.Core.Configuration;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Cache;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.DataTree;
using Dalritor.Core.Document;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Data;
using Dalritor.Core.Security.Modules;
using StructureMap;

namespace Dalritor.Core
{
    public class CoreRegistry : Registry
    {
        public CoreRegistry()
        {
            IncludeRegistry<DbRegistry>();
            IncludeRegistry<ModelRegistry>();
            IncludeRegistry<EntityRegistry>();
            IncludeRegistry<ExpressionRegistry>();
            IncludeRegistry<LoggingRegistry>();
            IncludeRegistry<ConfigurationRegistry>();
            IncludeRegistry<RepositoryRegistry>();
            IncludeRegistry<DataTreeRegistry>();
            IncludeRegistry<FileRegistry>();
            IncludeRegistry<SecurityDataRegistry>();
            IncludeRegistry<MiscRegistry>();
            IncludeRegistry<EntitiesModuleRegistry>();
            IncludeRegistry<DocumentEntitiesModuleRegistry>();
            IncludeRegistry<SecurityModuleRegistry>();
            IncludeRegistry<DataStructRegistry>();
        }
    }

    public class DbRegistry : Registry
    {
        public DbRegistry()
        {
            // ConnectionSettings receives the application configuration's connection string
            // collection as its constructor argument, so connection details come from the config
            // file rather than from the container.
            For<IConnectionSettings>().Use<ConnectionSettings>()
                .Ctor<ConnectionStringSettingsCollection>().Is(ConfigurationManager.ConnectionStrings);

            For<IStructureProvider>().Use<SqlStructureProvider>().Singleton();
            For<IQueryBuilder>().Use<DataStruct.QueryBuilder>().Singleton();
            For<IDbContextFactory<DboContext>>().Use<DboContextFactory>().Singleton();

            For<IEditorFormContextFactory>().Use<EditorFormContextFactory>().Singleton();
            For<IListViewSettingsContextFactory>().Use<ListViewSettingsContextFactory>().Singleton();

            // Unlike the factories around it, this one is not a singleton, so consumers may get
            // separate instances.
            For<ITriggersContextFactory>().Use<TriggersContextFactory>();

            For<IModelContextFactory>().Use<ModelContextFactory>().Singleton();
        }
    }

    public class EntityRegistry : Registry
    {
        public EntityRegistry()
        {
            For<IEntityManager>().Use<DalritorModelEntityManager>().Singleton();
            // The repository factory has no Singleton and follows the default lifecycle, while the
            // manager, model entity factory and cache around it are shared instances.
            For<IEntityRepositoryFactory>().Use<EntityRepositoryFactory>();

            For<IModelEntityFactory>().Use<DalritorModelEntityFactory>().Singleton();
            For<IEntityCache>().Use<EntityCache>().Singleton();
        }
    }
}
