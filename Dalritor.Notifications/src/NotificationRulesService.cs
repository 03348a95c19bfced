/*
 * Keeps an in-memory list of notification rules, guarded by one lock, that is loaded lazily from a
 * rule info context, edited in place by add and remove calls, validated, and written back in one
 * batch. Loading goes through an unstarted task: list access runs it inline, and a single-rule
 * lookup starts it in the background. Whichever path gets the lock first fills the list, and the
 * other finds it already set. Saving or resetting drops the list and the deletion log and creates
 * a fresh unstarted task, so the next access reloads from storage. A report view change repoints
 * cached rules at the new view.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.ExpressReport;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Services;
using ExpressionType = Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Core.DataStruct.Activities.Validation;

namespace Dalritor.Notifications
{
    public class NotificationRulesService : INotificationRulesService
    {
        private readonly ISecurityService _securityService;
        private readonly IDataStructService _dataStructService;
        private readonly IReportManager _reportManager;
        private readonly IExpressionParsing _expressionParsing;
        private readonly INotificationRuleInfoContextFactory _notificationRuleInfoContextFactory;
        private readonly IModelLogService _modelLogService;
        private readonly IExpressionValidator _expressionValidator;
        /// <summary>
        /// Null until loaded and again after SaveChanges or Reset. Members that read it either go
        /// through RunFillCacheTaskSync or check for null under _forLock.
        /// </summary>
        private List<NotificationRule> _cache;
        /// <summary>
        /// Created unstarted and replaced by a new unstarted task after SaveChanges and Reset, so a
        /// Created status means the current load has not been triggered.
        /// </summary>
        private Task _fillCacheTask;
        /// <summary>
        /// Saved rules removed since the last load, which SaveChanges deletes from storage. It is
        /// null after SaveChanges or Reset until the list loads again, which is why HasChanges
        /// checks it for null.
        /// </summary>
        private List<NotificationRule> _deletedRules = new List<NotificationRule>();

        /// <summary>
        /// Guards _cache, _deletedRules and _fillCacheTask. Monitor locks are reentrant, so code
        /// that already holds the lock can call methods that take it again.
        /// </summary>
        private readonly object _forLock = new object();

        public NotificationRulesService(ISecurityService securityService,IDataStructService dataStructService, IReportManager reportManager, IExpressionParsing expressionParsing, INotificationRuleInfoContextFactory notificationRuleInfoContextFactory, IModelLogService modelLogService, IExpressionValidator expressionValidator)
        {
            _securityService = securityService;
            _dataStructService = dataStructService;
            _reportManager = reportManager;
            _expressionParsing = expressionParsing;
            _notificationRuleInfoContextFactory = notificationRuleInfoContextFactory;
            _modelLogService = modelLogService;
            _expressionValidator = expressionValidator;

            // The handler waits for the fill task before touching the list, so the event never
            // works on a half-loaded cache.
            _reportManager.ReportViewChanged += _reportManager_ReportViewChanged;
            // The task is only created here, not started, so nothing reads storage until rules are
            // first requested.
            _fillCacheTask = CreateFillCacheTask();

        }

        Task CreateFillCacheTask()
        {
            // Uses new Task rather than Task.Run, so the body does not run until Start or
            // RunSynchronously is called.
            return new Task(() =>
                            {
                                lock (_forLock)
                                {
                                    // The null check turns the body into a no-op when
                                    // RunFillCacheTaskSync already loaded the list while this task
                                    // was waiting for the lock.
                                    if (_cache == null)
                                    {
                                        // Each stored rule info becomes a NotificationRule with
                                        // its report and expressions resolved. The deletion log
                                        // starts empty because the list now matches storage.
                                        _cache = _notificationRuleInfoContextFactory.CreateContext().GetAllRuleInfos().Select(Convert).ToList();
                                        _deletedRules = new List<NotificationRule>();
                                    }
                                }
                            });
        }

        /// <summary>
        /// Runs the fill on the calling thread if nobody has started it yet. If GetRule has
        /// already started it on another thread, the cache is loaded here under the lock, so the
        /// caller never sees _cache null.
        /// </summary>
        void RunFillCacheTaskSync()
        {
            lock (_forLock)
            {
                // Only a task still in Created state can be run here. RunSynchronously executes
                // the body on this thread, and the body's own lock on _forLock succeeds because
                // this thread already holds it.
                if (_fillCacheTask.Status == TaskStatus.Created)
                {
                    _fillCacheTask.RunSynchronously();
                }
                // Covers a task that GetRule started on the thread pool: its body is blocked on
                // _forLock behind this call. The list is loaded here instead, and the background
                // body later finds _cache set and does nothing.
                if (_cache == null)
                {
                    _cache = _notificationRuleInfoContextFactory.CreateContext().GetAllRuleInfos().Select(Convert).ToList();
                    _deletedRules = new List<NotificationRule>();
                }
            }
        }

        private async void _reportManager_ReportViewChanged(ReportView newReportView)
        {
            // Waits for the fill task that was current when the event arrived. Awaiting a task
            // still in Created state does not finish until something starts it.
            await _fillCacheTask;
            lock (_forLock)
            {
                // Rules whose body report has the same UID get the new view object. Rules without
                // a report are skipped, and so is an unloaded list.
                _cache?.Where(rule => rule.BodyReport?.UID == newReportView.UID).ForEach(rule => rule.BodyReport = newReportView);
            }
        }

        private NotificationRule Convert(NotificationRuleInfo rule)
        {
            return NotificationRule.ConvertFromRuleInfo(rule, _reportManager, _dataStructService, _expressionParsing);
        }

        /// <summary>
        /// Builds a storage record from a rule. A rule without a UID gets a new Guid in the record
        /// only, so the rule itself keeps Guid.Empty, which SaveChanges uses afterwards to log it
        /// as added. IsDeleted is always false, and the modification stamp is the current time and
        /// user.
        /// </summary>
        private NotificationRuleInfo Convert(NotificationRule rule)
        {
            return new NotificationRuleInfo()
            {
                DataTypeId = rule.DataType.Id,
                BodyReportUID = rule.BodyReport?.UID,
                BodyExpression = rule.BodyExpression?.ToString(),
                SchedulerInfo = rule.SchedulerInfo,
                CreatedAt = rule.CreatedAt,
                CreatedBy = rule.CreatedBy,
                Name = rule.Name,
                EnabledForAllChildTypes = rule.EnabledForAllChildTypes,
                AddressExpression = rule.AddressExpression?.ToString(),
                ChildTypes = rule.ChildTypes,
                Color = rule.Color,
                ConditionExpression = rule.ConditionExpression?.ToString(),
                Description = rule.Description,
                Enabled = rule.Enabled,
                IsDeleted = false,
                ReportParameters = rule.ReportParameters,
                SendEmail = rule.SendEmail,
                SubjectExpression = rule.SubjectExpression?.ToString(),
                UID = rule.UID != Guid.Empty ? rule.UID : Guid.NewGuid(),
                ModifiedAt = DateTime.Now,
                ModifiedBy = _securityService.GetCurrentUserName()
            };
        }

        public void AddRule(NotificationRule rule)
        {
            // Ensures _cache is loaded before the add; otherwise a later first load would replace
            // the list and lose the rule.
            RunFillCacheTaskSync();
            lock (_forLock)
            {
                // The rule is only persisted by SaveChanges, which treats a rule with Guid.Empty
                // as new.
                _cache.Add(rule);
            }
        }

        public void RemoveRule(NotificationRule rule)
        {
            RunFillCacheTaskSync();
            lock (_forLock)
            {
                _cache.Remove(rule);
                // A rule that was never saved has no UID and nothing to delete in storage, so it
                // is only dropped from the list.
                if (rule.UID != Guid.Empty)
                {
                    _deletedRules.Add(rule);
                }

            }
        }

        public IEnumerable<NotificationRule> GetAllRules()
        {
            RunFillCacheTaskSync();
            // Returns the live list rather than a copy, after the lock is released, so callers see
            // later adds and removes.
            return _cache;
        }

        public IEnumerable<NotificationRule> GetRulesForEntityType(EntityType type)
        {
            // ToList takes a snapshot, so the result does not change with later edits to the
            // cache.
            return GetAllRules().Where(it => it.DataType.Id == type.Id).ToList();
        }

        public NotificationRule CreateNewRule(EntityType type)
        {
            // The rule is built from a fresh rule info but is not put in the cache; a caller must
            // pass it to AddRule to keep it and have it saved.
            var newRuleInfo = _notificationRuleInfoContextFactory.CreateContext().CreateNewRuleInfo();
            newRuleInfo.DataTypeId = type.Id;
            newRuleInfo.CreatedAt = DateTime.Now;
            newRuleInfo.CreatedBy = _securityService.GetCurrentUserName();
            newRuleInfo.ModifiedAt = DateTime.Now;
            newRuleInfo.ModifiedBy = _securityService.GetCurrentUserName();
            return NotificationRule.ConvertFromRuleInfo(newRuleInfo, _reportManager, _dataStructService, _expressionParsing);
        }

        /// <summary>
        /// Checks every cached rule and collects all findings instead of stopping at the first.
        /// Each result carries a caption path and the rule UID as text, so the rule can be located.
        /// </summary>
        public IEnumerable<ValidationModelResult> Validate()
        {
            List<ValidationModelResult> result = new List<ValidationModelResult>();
            // Held for the whole pass so rules cannot be added or removed midway; GetAllRules
            // takes the same lock again.
            lock (_forLock)
            {
                // Rules are grouped by DataTypeId, so the entity type and its expression context
                // are resolved once per group rather than once per rule.
                foreach (var modelNotifications in GetAllRules().Select(it => it.ConvertToRuleInfo()).GroupBy(it => it.DataTypeId))
                {
                    var model = _dataStructService.GetModel();
                    var entityType = model.GetEntityType(modelNotifications.Key);
                    // All formulas of the group's rules are parsed against this context, so field
                    // references resolve on the rule's entity type.
                    EntityTypeContext context = new EntityTypeContext(entityType);
                    foreach (var notification in modelNotifications)
                    {
                        if (string.IsNullOrEmpty(notification.Name))
                            result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Наименование уведомления не может быть пустым.", new[] { "Уведомления" }, notification.UID.ToString()));

                        // An empty subject is reported here, and the subject is still parsed
                        // further down.
                        if (string.IsNullOrEmpty(notification.SubjectExpression))
                            result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Формула для темы уведомления обязательно должна быть указана.",
                                new[] { "Уведомления", $"Уведомление {notification.Name}" }, notification.UID.ToString()));
                        // An empty address list is an error. Otherwise the address must parse as
                        // an array of SysUser entities.
                        if (string.IsNullOrEmpty(notification.AddressExpression))
                            result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Формула для списка адресатов обязательно должна быть указана.",
                                new[] { "Уведомления", $"Уведомление {notification.Name}" }, notification.UID.ToString()));
                        else if (!string.IsNullOrEmpty(notification.AddressExpression))
                        {
                            List<ExpressionError> expErrors = new List<ExpressionError>();
                            var resultType = ExpressionType.ArrayEntityType(ExpressionType.EntityType(model.GetEntityType("SysUser")));
                            _expressionParsing.Parse(notification.AddressExpression, context, resultType, expErrors, _expressionValidator);
                            foreach (var error in expErrors)
                            {
                                result.Add(new ValidationModelResult(error.Level, error.Message, new[]
                                                                                                     {
                                                                                                         "Уведомления",
                                                                                                         $"Уведомление {notification.Name}",
                                                                                                         "Формула для списка адресатов",
                                                                                                         context.This?.GetCaption()
                                                                                                     }, notification.UID.ToString()));
                            }
                        }

                        // The body formula is optional here; the check near the end requires a
                        // body formula or a report.
                        if (!string.IsNullOrEmpty(notification.BodyExpression))
                        {
                            List<ExpressionError> expErrors = new List<ExpressionError>();
                            var resultType = ExpressionType.GetStringType(model);
                            _expressionParsing.Parse(notification.BodyExpression, context, resultType, expErrors, _expressionValidator);
                            foreach (var error in expErrors)
                            {
                                result.Add(new ValidationModelResult(error.Level, error.Message, new[]
                                                                                                     {
                                                                                                         "Уведомления",
                                                                                                         $"Уведомление {notification.Name}",
                                                                                                         "Формула для тела уведомления",
                                                                                                     }, notification.UID.ToString()));
                            }
                        }
                        if (!string.IsNullOrEmpty(notification.ConditionExpression))
                        {
                            var expErrors = new List<ExpressionError>();
                            // The condition is parsed as a filter, with no result type given.
                            _expressionParsing.ParseFilter(notification.ConditionExpression, context, expErrors, _expressionValidator);
                            foreach (var error in expErrors)
                            {
                                result.Add(new ValidationModelResult(error.Level, error.Message, new[]
                                                                                                     {
                                                                                                         "Уведомления",
                                                                                                         $"Уведомление {notification.Name}",
                                                                                                         $"Формула для условия отправки уведомления",context.This?.GetCaption()
                                                                                                     }, notification.UID.ToString()));
                            }
                        }

                        List<ExpressionError> errors = new List<ExpressionError>();
                        // Parsed even when empty; in that case the empty check above has already
                        // added an error.
                        _expressionParsing.Parse(notification.SubjectExpression, context, ExpressionType.GetStringType(model), errors,
                                                                      _expressionValidator);
                        foreach (var error in errors)
                        {
                            result.Add(new ValidationModelResult(error.Level, error.Message, new[]
                                                                                                 {
                                                                                                     "Уведомления",
                                                                                                     $"Уведомление {notification.Name}",
                                                                                                     "Формула для темы уведомления",
                                                                                                 }, notification.UID.ToString()));
                        }


                        // Report parameter checks apply only when the rule uses a body report.
                        if (notification.BodyReportUID != null)
                        {
                            var reportView = _reportManager.GetReport(notification.BodyReportUID.Value);
                            // The settings string is checked only when the report declares
                            // parameters.
                            if (reportView.Parameters.Any())
                            {
                                if (string.IsNullOrEmpty(notification.ReportParameters))
                                {
                                    result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Параметры отчета не заданы.", new[] { "Уведомления", $"Уведомление {notification.Name}" }, notification.UID.ToString()));
                                }
                                else
                                {
                                    // ReportParameters holds key:expression pairs separated by
                                    // ';', with literal colons and semicolons inside expressions
                                    // written as <colon> and <semicolon>. For example, 'A:1;B:2'
                                    // gives A→1 and B→2, while 'A:x:y' splits into three parts and
                                    // is reported as a bad setting.
                                    var parameters = notification.ReportParameters.Split(';');
                                    foreach (var p in parameters)
                                    {
                                        var pair = p.Split(':');
                                        if (pair.Length == 2)
                                        {
                                            // An unknown key is reported. A known key has its
                                            // expression parsed to that parameter's property type.
                                            var repParameter = reportView.Parameters.FirstOrDefault(p1 => p1.Key == pair[0]);
                                            if (repParameter != null)
                                            {
                                                var errs = new List<ExpressionError>();
                                                // The escape tokens are turned back into ':' and ';'
                                                // only after splitting, so escaped characters never
                                                // break the pair format.
                                                _expressionParsing.Parse(pair[1].Replace("<colon>", ":").Replace("<semicolon>", ";"), context, repParameter.GetPropertyExpressionType(model), errs,
                                                                                              _expressionValidator);
                                                foreach (var error in errs)
                                                {
                                                    result.Add(new ValidationModelResult(error.Level, error.Message, new[] { "Уведомления", $"Уведомление {notification.Name}",$"Параметр отчета: {repParameter.Name}('{pair[0]}')" }, notification.UID.ToString()));
                                                }
                                            }
                                            else
                                            {
                                                result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Параметр отчета '{pair[0]}' не существет.", new[] { "Уведомления", $"Уведомление {notification.Name}" }, notification.UID.ToString()));
                                            }

                                        }
                                        else
                                        {
                                            result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Неверная настройка параметров отчета: {p}", new[] { "Уведомления", $"Уведомление {notification.Name}" }, notification.UID.ToString()));
                                        }
                                    }

                                    // Mandatory parameters with no default must appear in the
                                    // settings. The match uses the prefix 'Key:', so for key A the
                                    // entry 'A:1' matches but 'AB:1' does not.
                                    foreach (var p in reportView.Parameters.Where(it => it.IsMandatory && it.DefaultValue.IsNullOrEmpty()))
                                    {
                                        var value = parameters.FirstOrDefault(it => it.StartsWith(p.Key + ":"));
                                        if (value == null)
                                        {
                                            result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Обязательный параметр отчета '{p.Name}' не задан", new[] { "Уведомления", $"Уведомление {notification.Name}" }, notification.UID.ToString()));
                                        }
                                        else
                                        {
                                            var errs = new List<ExpressionError>();
                                            // The entry starts with 'Key:', so the split has at
                                            // least two parts and pair[1] exists.
                                            var pair = value.Split(':');
                                            var exp = _expressionParsing.Parse(pair[1].Replace("<colon>",":").Replace("<semicolon>",";"), context, p.GetPropertyExpressionType(model), errs,
                                                                          _expressionValidator);
                                            foreach (var error in errs)
                                            {
                                                result.Add(new ValidationModelResult(error.Level, error.Message, new[] { "Уведомления", $"Уведомление {notification.Name}", $"Обязательный параметр отчета '{p.Name}'" }, notification.UID.ToString()));
                                            }
                                            // A null or empty parsed expression counts as the
                                            // parameter not being given, even when parsing
                                            // reported no errors.
                                            if (exp == null || exp.IsEmpty())
                                            {
                                                result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Обязательный параметр отчета '{p.Name}' не задан", new[] { "Уведомления", $"Уведомление {notification.Name}" }, notification.UID.ToString()));
                                            }
                                        }

                                    }
                                }           
                            }
                        }
                        // ChildTypes is a ';'-separated list of type names with empty segments
                        // dropped, so 'A;;B' checks only A and B against the entity type's model.
                        if (!string.IsNullOrEmpty(notification.ChildTypes))
                        {
                            foreach (var childType in notification.ChildTypes.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries))
                            {
                                if (entityType.Model.GetEntityType(childType) == null)
                                {
                                    result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Несуществующий тип в Дочерних типах:{childType}{Environment.NewLine}", new[] { "Уведомления", $"Уведомление {notification.Name}" },notification.UID.ToString()));
                                }
                            }
                        }

                        // A rule must have a body formula, a body report, or both.
                        if (string.IsNullOrEmpty(notification.BodyExpression) && !notification.BodyReportUID.HasValue)
                        {
                            result.Add(new ValidationModelResult(ValidationResultLevel.Error,"Либо свойство Отчет, либо свойство Тело - обязательно должно быть указано", new[] { "Уведомления", $"Уведомление {notification.Name}" }, notification.UID.ToString()));
                        }


                    }
                }
            }
            return result;
        }

        public void SaveChanges(IEnumerable<string> tags, DateTime now)
        {
            lock (_forLock)
            {
                // Nothing loaded means nothing was edited, so there is nothing to write.
                if (_cache == null)
                {
                    return;
                }
                using (var ctx = _notificationRuleInfoContextFactory.CreateContext())
                {
                    // Deletions are queued before additions and edits, and all of them are
                    // committed together by the one SaveChanges below.
                    foreach (var ruleInfo in _deletedRules)
                    {
                        ctx.RemoveRuleInfo(Convert(ruleInfo), tags, now);
                        _modelLogService.AddLogAction(LogAction.EditModel, ruleInfo.DataType, $"Удалено правило {ruleInfo.UID}");
                    }
                    // New rules (empty UID) and rules that report changes both go through
                    // AddRuleInfo. Convert leaves the rule's own UID empty, so the log can still
                    // tell additions from edits.
                    foreach (var ruleInfo in _cache.Where(it => it.IsChanged() || it.UID==Guid.Empty))
                    {
                        ctx.AddRuleInfo(Convert(ruleInfo), tags, now);
                        if (ruleInfo.UID == Guid.Empty)
                        {
                            _modelLogService.AddLogAction(LogAction.EditModel, ruleInfo.DataType, $"Добавлено правило {ruleInfo.Name}");
                        }
                        else
                        {
                            _modelLogService.AddLogAction(LogAction.EditModel, ruleInfo.DataType, $"Изменено правило {ruleInfo.Name}({ruleInfo.UID})");
                        }
                    }
                    ctx.SaveChanges();
                }
                // After the commit the list is dropped and a new unstarted task is created, so the
                // next access reloads from storage with the UIDs assigned in Convert. If writing
                // throws, these lines are skipped and the in-memory edits remain.
                _cache = null;
                _deletedRules = null;
                _fillCacheTask = CreateFillCacheTask();
            }
        }

        /// <summary>
        /// Discards all unsaved edits and deletions; the next access reloads from storage.
        /// </summary>
        public void Reset()
        {
            lock (_forLock)
            {
                _cache = null;
                _deletedRules = null;
                _fillCacheTask = CreateFillCacheTask();
            }
        }

        public bool HasChanges()
        {
            lock (_forLock)
            {
                // False while nothing is loaded. Otherwise true when a saved rule was removed or a
                // cached rule reports a change; unlike SaveChanges, a rule with an empty UID
                // counts only through its own IsChanged.
                return _deletedRules != null && _cache != null && (_deletedRules.Any() || _cache.Any(it => it.IsChanged()));
            }

        }

        /// <summary>
        /// Serves from the cache when it is loaded. Otherwise it starts the full load in the
        /// background and reads only the requested rule from a new context, so the caller does not
        /// wait for the whole list.
        /// </summary>
        public NotificationRule GetRule(Guid id)
        {
            lock (_forLock)
            {
                if (_cache != null)
                {
                   // Returns null when no cached rule has that UID.
                   return _cache.FirstOrDefault(it => it.UID == id);
                }
        
                if (_fillCacheTask.Status == TaskStatus.Created)
                {
                    // Start schedules the body on the thread pool. RunFillCacheTaskSync then sees
                    // a non-Created status and loads the list itself if the body has not run yet.
                    _fillCacheTask.Start();
                }
            }

            // Runs outside the lock, so this read is not blocked by the background load that may
            // now be holding it.
            return Convert(_notificationRuleInfoContextFactory.CreateContext().GetAllRuleInfos().FirstOrDefault(it => it.UID == id));
        }
    }
}
