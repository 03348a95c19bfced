/*
 * Concrete application entity manager that adds no behaviour of its own: database access and
 * query-result caching all come from CachableModelEntityManager, and this class only hands the
 * injected services to it.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Configuration;
using Dalritor.Core.DataStruct.Cache;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Logging;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Менеджер сущностей приложения: менеджер над БД с кэшем результатов запросов.
    /// </summary>
    public class DalritorModelEntityManager : CachableModelEntityManager
    {
        /// <summary>
        /// Every dependency goes to the base constructor unchanged and in the same order; the
        /// logger is typed for ModelEntityManager, not for this class.
        /// </summary>
        public DalritorModelEntityManager(
            IEntityCache entityCache,
            ISecurityService securityService,
            IModelEntityFactory modelEntityFactory,
            ISqlAdapter sqlAdapter,
            IQueryBuilder queryBuilder,
            IDataStructService dataStructService,
            IFileTable fileTable,
            IEntityIconTable entityIconTable,
            IModelLogService modelLogService,
            ITypedLogger<ModelEntityManager.ModelEntityManager> logger,
            IGlobalSettings globalSettings)
            : base(entityCache, securityService, modelEntityFactory, sqlAdapter, queryBuilder, dataStructService, fileTable,
                entityIconTable, modelLogService, logger, globalSettings)
        {
        }
    }
}
