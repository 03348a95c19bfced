/*
 * Registers the core services of a web application in a StructureMap container. A single Configure
 * call first includes six registries: logging, configuration, file, entity module, document entity
 * module and security module. It then maps each service interface to a concrete type, giving many
 * of them an explicit lifecycle. The container that was passed in is changed in place and then
 * returned.
 */
using System.Configuration;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.UI;
using Dalritor.Core.Configuration;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Cache;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Modules;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Core.Dependency;
using Dalritor.Core.Document;
using Dalritor.Core.Expressions;
using Dalritor.Core.Restriction;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Data;
using Dalritor.Core.Security.Modules;
using Dalritor.Core.Services.ListViewSettings;
using StructureMap;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;

namespace Dalritor.Core.DI
{
    /// <summary>
    /// A static class, so that InitDalritorCoreForWebApplication can be called as an extension
    /// method on any IContainer.
    /// </summary>
    public static class StructureMapContainerHelper
    {
        /// <summary>
        /// Registers core services in the container and returns the same container so calls can be
        /// chained.
        /// </summary>
        public static IContainer InitDalritorCoreForWebApplication(this IContainer container)
        {
            // Configure adds these registrations to whatever the container already holds. It does
            // not replace the container.
            container.Configure(c =>
            {
                // The infrastructure registries are included before the explicit mappings below.
                // In StructureMap, the last Use for an interface becomes its default, so a mapping
                // further down wins over one of these registries for the same interface.
                c.IncludeRegistry<LoggingRegistry>();
                c.IncludeRegistry<ConfigurationRegistry>();
                c.IncludeRegistry<FileRegistry>();

                // The module registries for entities, document entities and security come after
                // the infrastructure registries and before the per-interface mappings.
                c.IncludeRegistry<EntitiesModuleRegistry>();
                c.IncludeRegistry<DocumentEntitiesModuleRegistry>();
                c.IncludeRegistry<SecurityModuleRegistry>();

                // Passes the application's configured connection strings into ConnectionSettings.
                c.For<IConnectionSettings>()
                    .Use<ConnectionSettings>().Ctor<ConnectionStringSettingsCollection>().Is(ConfigurationManager.ConnectionStrings);

                // One SqlStructureProvider is shared by every consumer for the container's
                // lifetime, including all requests of the web application.
                c.For<IStructureProvider>().Use<SqlStructureProvider>().Singleton();


                // Transient services get a new instance on each resolve; singletons share one for
                // the container's lifetime.
                c.For<IQueryBuilder>().Use<DataStruct.QueryBuilder>().Transient();
                // Each resolve of IEntityManager gets its own DalritorModelEntityManager.
                // Consumers therefore never share an entity manager instance through the
                // container.
                c.For<IEntityManager>().Use<DalritorModelEntityManager>().Transient();

                //Сервис для управления версиями
                c.For<IDalritorVersionService>().Use<DalritorVersionService>().Singleton();

                // The model context factory and model storage are shared singletons, while the
                // entity manager registered above is transient.
                c.For<IModelContextFactory>().Use<ModelContextFactory>().Singleton();
                c.For<IModelStorage>().Use<DatabaseModelStorage>().Singleton();

                c.For<IEntityTypeFactory>().Use<EntityTypeFactory>().Singleton();

                // The lexer factory, parser, validator and evaluator are all transient. By
                // contrast, ICalculationToSql further down is a singleton.
                c.For<IDalritorLexerFactory>().Use<DalritorLexerFactory>().Transient();
                c.For<IDalritorExpressionParser>().Use<DalritorExpressionParser>().Transient();
                c.For<IExpressionValidator>().Use<ExpressionValidator>().Transient();

                c.For<IExpressionEvaluator>().Use<ExpressionEvaluator>().Transient();
                
                // The security role, system user and desktop repositories are transient, so each
                // consumer receives a new repository.
                c.For<ISecurityRoleRepository>().Use<SecurityRoleRepository>().Transient();
                c.For<ISysUserRepository>().Use<SysUserRepository>().Transient();
                c.For<IDesktopRepository>().Use<DesktopRepository>().Transient();

                // With no lifecycle given, StructureMap uses its default, transient per request.
                c.For<IEntityRepositoryFactory>().Use<EntityRepositoryFactory>();


                // This maps a type named UIObjectInfoProvider, not an interface, so consumers must
                // request that exact type to get ModelUIObjectInfoProvider.
                c.For<UIObjectInfoProvider>().Use<ModelUIObjectInfoProvider>().Singleton();
                

                c.For<IDataStructService>().Use<DataStructService>().Singleton();

                // No lifecycle is given here, so UserProfileManager gets the container default.
                c.For<IUserProfileManager>().Use<UserProfileManager>();

                c.For<ICustomListViewsProvider>().Use<CustomListViewsProvider>().Singleton();

                c.For<IScriptActionRepository>().Use<ScriptActionRepository>().Singleton();

                c.For<IModelEntityFactory>().Use<DalritorModelEntityFactory>().Singleton();

                //Кэш
                c.For<IEntityCache>().Use<EntityCache>();

                // Парсинг выражений
                c.For<IExpressionParsing>().Use<ExpressionParsing>();

                // Конвертирование выражения кэллекции в sql
                c.For<ICalculationToSql>().Use<CalculationToSql>().Singleton();

                // Репозиторий форм редактирования для клиента
                c.For<IEditorsRepository>().Use<EditorsRepository>().Singleton();

                // Репозиторий выражений. Выражения значений полей представлений
                c.For<IViewersRepository>().Use<ViewersRepository>().Singleton();


                // The mapping is for the closed generic IDbContextFactory<DboContext>. A request
                // for the same interface with another type argument does not match this line.
                c.For<IDbContextFactory<DboContext>>().Use<DboContextFactory>().Singleton();

                // The editor form and list view settings context factories are singletons, like
                // the DboContext factory above.
                c.For<IEditorFormContextFactory>().Use<EditorFormContextFactory>().Singleton();

                c.For<IListViewSettingsContextFactory>().Use<ListViewSettingsContextFactory>().Singleton();
                // The cache decorator wraps one shared ListViewSettingsRepository, injected as the
                // inner IListViewSettingsRepository.
                c.For<IListViewSettingsRepository>().Use<CacheListViewSettingsRepositoryDecorator>().Singleton().
                    Ctor<IListViewSettingsRepository>().Is<ListViewSettingsRepository>().Singleton();

                // The list view settings service and the expression converter get the default
                // lifecycle.
                c.For<IListViewSettingsService>().Use<ListViewSettingsService>();
                c.For<IExpressionConverter>().Use<ExpressionConverter>();

                // Сервис зависимостей
                c.For<IDalritorDependencyService>().Use<DalritorDependencyService>().Singleton();

               //Регистратор и фабрика триггеров
                c.For<ITriggersContextFactory>().Use<TriggersContextFactory>();
                // The trigger factory, trigger action factory and triggers service have no
                // explicit lifecycle, so they follow the default.
                c.For<ITriggerFactory>().Use<TriggerFactory>();
                c.For<ITriggerActionFactory>().Use<TriggerActionFactory>();
                c.For<ITriggersService>().Use<TriggersService>();

                //Перевод путей в людчоай вид
                c.For<IPropertyHierarchyConverter>().Use<PropertyHierarchyConverter>();

                // Проверка ограничений для изменяемых и вставляемых строк
                c.For<ICheckRestrictionsService>().Use<CheckRestrictionsService>();
                
                // SqlSecurityDataManager is transient here. Because of the forwards below, a
                // resolve of IAuthenticationManager or IAuthorizationManager also yields a new
                // SqlSecurityDataManager each time.
                c.For<ISecurityManager>().Use<SqlSecurityDataManager>().Transient();

                // Forwarding makes both interfaces resolve through the ISecurityManager
                // registration, so they share its transient lifecycle.
                c.Forward<ISecurityManager, IAuthenticationManager>();
                c.Forward<ISecurityManager, IAuthorizationManager>();

                // Both SecurityService and the SecurityClient registration below are transient.
                c.For<ISecurityService>().Use<SecurityService>().Transient();
                
                c.For<IAuthorizationService>().Use<SecurityClient>().Transient();

                // Authentication requests are served by the same SecurityClient registration as
                // authorization.
                c.Forward<IAuthorizationService, IAuthenticationService>();

                // Each resolve of IADPrincipalService creates a new ADPrincipalService.
                c.For<IADPrincipalService>().Use<ADPrincipalService>().Transient();

                // WebSettings supplies ISettings with the default lifecycle.
                c.For<ISettings>().Use<WebSettings>();

                // CatalogTreeLoader is the last mapping and also uses the default lifecycle.
                c.For<ICatalogTreeLoader>().Use<CatalogTreeLoader>();
                
            });
            // The registrations are in place once Configure returns, so a caller can resolve
            // services from the returned container at once.
            return container;
        }
    }
}
