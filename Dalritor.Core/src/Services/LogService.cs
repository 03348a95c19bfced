/*
 * Writes audit entries into the model.log table and echoes each written description to the NLog
 * logger. Public overloads fill in what the caller omits: the current user name and id from the
 * security service, the current time, and an object id taken from an entity UID string, an
 * identifier or an entity type name. They then funnel into the private AddLogAction, or into
 * AddLogActions for entity batches. Both build LogEntry values, turn them into SQL inserts with
 * GetSqlInsertQuery and execute them on the SQL adapter. While a write is running, _enableLogWrite
 * is false, so any log call made during it is dropped.
 */
using NLog;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Logging;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;


namespace Dalritor.Core.Services
{
    public sealed class LogService : IModelLogService, Dalritor.Core.ModelServices.Interfaces.ILogService
    {
        private readonly ISqlAdapter _sqlAdapter;
        private readonly ISecurityService _securityService;
        private readonly ILogger _logger;

        /// <summary>
        /// This guard is cleared for the duration of a write, and the finally blocks restore it
        /// even when the insert or the logger throws.
        /// </summary>
        private bool _enableLogWrite = true;
        /// <summary>
        /// Descriptions longer than this are cut to their first 250 characters before they are
        /// stored.
        /// </summary>
        private const int LOG_DESCRIPTION_MAX_LENGTH = 250;

        public LogService(ISqlAdapter sqlAdapter, ISecurityService securityService, ITypedLogger<LogService> logger)
        {
            _sqlAdapter = sqlAdapter;
            _securityService = securityService;
            _logger = logger.Instance;
        }

        /// <summary>
        /// The caller supplies the user; the time becomes now and no object id is recorded.
        /// </summary>
        public void AddLogAction(LogAction action, string description, IUniqueIdentifier userId, string userName)
        {
            InternalAddLogAction(action, description, userName, userId);
        }

        public void AddLogAction(LogAction action, string description)
        {
            InternalAddLogAction(action, description, _securityService.GetCurrentUserName(), _securityService.GetCurrentUserId(), DateTime.Now);
        }

        public void AddLogAction(LogAction action, IUniqueIdentifier entityId, string description)
        {
            AddLogAction(action, description, _securityService.GetCurrentUserName(), _securityService.GetCurrentUserId(), DateTime.Now, entityId.ToString());
        }

        /// <summary>
        /// Passing default(DateTime) lets InternalAddLogAction substitute now, and runAsync moves
        /// only the insert onto a task started with Task.Factory.StartNew that is never awaited, so
        /// an insert failure does not reach the caller.
        /// </summary>
        public void AddLogActionAsync(LogAction action, string description)
        {
            InternalAddLogAction(action, description, _securityService.GetCurrentUserName(), _securityService.GetCurrentUserId(), default(DateTime), runAsync: true);
        }

        public void AddLogAction(LogAction action, IEntity entity, EntityManagerActivityType activityType)
        {
            var description = LogMessage.GetMessage(entity, activityType);
            AddLogAction(action, entity, description);
        }

        public void AddLogActions(LogAction action, IEnumerable<IEntity> entities, EntityManagerActivityType activityType)
        {
            // User and time are captured once for the whole batch, and the sequence is
            // materialized into an array.
            AddLogActions(action, _securityService.GetCurrentUserName(), _securityService.GetCurrentUserId(), DateTime.Now, activityType, entities.ToArray());
        }

        public void AddLogAction(LogAction action, IEntity entity, string description)
        {
            // A null entity is allowed and is logged with no object id, because GetLogEntity turns
            // the empty string into null.
            var uidString = entity != null ? entity.GetUIDString() : string.Empty;
            var userName = _securityService.GetCurrentUserName();
            var userId = _securityService.GetCurrentUserId();
            AddLogAction(action, description, userName, userId, DateTime.Now, uidString);
        }

        public void AddLogAction(LogAction action, EntityType entityType, string description)
        {
            // The entity type name goes into the object id column in place of an entity UID.
            AddLogAction(action, description, _securityService.GetCurrentUserName(), _securityService.GetCurrentUserId(), DateTime.Now, entityType.Name);
        }

        /// <summary>
        /// default(DateTime) means the time was not given and is replaced with DateTime.Now; the
        /// object id is always null on this path.
        /// </summary>
        private void InternalAddLogAction(LogAction action, string description, string userName, IUniqueIdentifier userId, DateTime dateTime = default(DateTime), bool runAsync = false)
        {
            if (dateTime == default(DateTime))
            {
                dateTime = DateTime.Now;
            }
            AddLogAction(action, description, userName, userId, dateTime, null, runAsync);
        }

        /// <summary>
        /// An empty id is normalized to null, so the Entity column receives null rather than an
        /// empty string.
        /// </summary>
        private LogEntry GetLogEntity(LogAction action, string userName, IUniqueIdentifier userId, string description, DateTime dateTime, string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                id = null;
            }
            return new LogEntry
            {
                Action = action,
                UserName = userName,
                UserId = userId,
                Description = description.Substring(0, Math.Min(description.Length, LOG_DESCRIPTION_MAX_LENGTH)),
                DateTime = dateTime,
                ObjectId = id
            };
        }

        /// <summary>
        /// When there is no user name, nothing is written or logged at all.
        /// </summary>
        private void AddLogAction(LogAction action, string description, string userName, IUniqueIdentifier userId, DateTime dateTime, string id, bool runAsync = false)
        {
            if (!_enableLogWrite)
            {
                return;
            }
            if (userName == null)
            {
                return;
            }
            _enableLogWrite = false;
            try
            {
                var newLogObject = GetLogEntity(action, userName, userId, description, dateTime, id);
                var insertQuery = GetSqlInsertQuery(newLogObject);
                // The query is built synchronously and only its execution runs on the task. The
                // flag is restored in finally right after the task starts, so the guard does not
                // cover the background insert.
                if (runAsync)
                {
                    Task.Factory.StartNew(() =>
                    {
                        insertQuery.Execute(_sqlAdapter);
                    });
                }
                else
                {
                    insertQuery.Execute(_sqlAdapter);
                }
                _logger.Info(description);
            }
            finally
            {
                _enableLogWrite = true;
            }
        }

        /// <summary>
        /// Maps one LogEntry to an insert on model.log with a fresh GUID as UID. The user name
        /// fills both CreatedBy and ModifiedBy, the entry time fills both CreatedAt and ModifiedAt,
        /// and EntityTypeName is always "Log". The pre- and postcondition come from the SQL
        /// adapter.
        /// </summary>
        private SqlInsertQuery GetSqlInsertQuery(LogEntry logEntity)
        {
            var insertQuery = new SqlInsertQuery
            {
                Table = new SqlAliasableObject("model", "log"),
                SetPairs =
                {
                    new SqlSetQueryPair(new SqlAliasableObject("UID"), new SqlConstant(Guid.NewGuid())),
                    new SqlSetQueryPair(new SqlAliasableObject("DateTime"), new SqlConstant(logEntity.DateTime)),
                    new SqlSetQueryPair(new SqlAliasableObject("Description"), new SqlConstant(logEntity.Description)),
                    new SqlSetQueryPair(new SqlAliasableObject("Action"), new SqlConstant(logEntity.Action)),
                    new SqlSetQueryPair(new SqlAliasableObject("Entity"), new SqlConstant(logEntity.ObjectId)),
                    new SqlSetQueryPair(new SqlAliasableObject("EntityTypeName"), new SqlConstant("Log")),
                    new SqlSetQueryPair(new SqlAliasableObject("CreatedBy"), new SqlConstant(logEntity.UserName)),
                    new SqlSetQueryPair(new SqlAliasableObject("ModifiedBy"), new SqlConstant(logEntity.UserName)),
                    new SqlSetQueryPair(new SqlAliasableObject("ModifiedAt"), new SqlConstant(logEntity.DateTime)),
                    new SqlSetQueryPair(new SqlAliasableObject("CreatedAt"), new SqlConstant(logEntity.DateTime)),
                    new SqlSetQueryPair(new SqlAliasableObject("EntityTypeId"), new SqlConstant(94)),
                    new SqlSetQueryPair(new SqlAliasableObject("LoggedBy"), new SqlConstant(logEntity.UserId))
                },
                Precondition = _sqlAdapter.GetInsertUpdatePrecondition(),
                Postcondition = _sqlAdapter.GetInsertUpdatePostcondition()
            };
            return insertQuery;
        }

        /// <summary>
        /// When OnlyOne holds for the array, the first entity gets its own entry with its UID as
        /// object id, unless its type is system-only. Otherwise one combined entry with no object
        /// id describes all of them. An empty description produces no entry.
        /// </summary>
        private void AddLogActions(LogAction action, string userName, IUniqueIdentifier userId, DateTime dateTime, EntityManagerActivityType activityType, params IEntity[] entities)
        {
            if (!_enableLogWrite)
            {
                return;
            }
            _enableLogWrite = false;
            try
            {
                var allDescriptions = new StringBuilder();
                IList<LogEntry> logEntries = new List<LogEntry>();
                string description;
                if (entities.OnlyOne())
                {
                    var entity = entities.First();
                    if (!entity.EntityType.IsSystemOnly())
                    {
                        description = LogMessage.GetMessage(entity, activityType);
                        if (!string.IsNullOrEmpty(description))
                        {
                            var logObject = GetLogEntity(action, userName, userId, description, dateTime, EntityHelper.GetUIDString(entity));
                            logEntries.Add(logObject);
                            allDescriptions.AppendLine(description);
                        }
                    }
                }
                else
                {
                    description = LogMessage.GetMessage(entities, activityType);
                    if (!string.IsNullOrEmpty(description))
                    {
                        var logObject = GetLogEntity(action, userName, userId, description, dateTime, null);
                        logEntries.Add(logObject);
                        allDescriptions.AppendLine(description);
                    }
                }
                foreach (var logEntity in logEntries)
                {
                    GetSqlInsertQuery(logEntity).Execute(_sqlAdapter);
                }
                // Each description was added with AppendLine, so the trailing newline is cut
                // before logging; one description "abc" is logged as "abc", not "abc\r\n".
                if (allDescriptions.Length > 0)
                {
                    _logger.Info(allDescriptions.ToString().Substring(0, allDescriptions.Length - Environment.NewLine.Length));
                }
            }
            finally
            {
                _enableLogWrite = true;
            }
        }
    }
}
