/*
 * Turns notification rules into queued notifications, and queued items into stored messages with
 * optional email. CheckNotifications loads the entities that match a rule's condition and passes
 * each one, through a single queue context, to GenerateNotificationQueueElement. That method
 * evaluates the rule's address, subject and body expressions, can render a report to an HTML file,
 * and writes one queue element. SendNotification later takes such an element, resolves its rule,
 * entity and users, saves a NotificationMessage with an unread record per user, and sends an email
 * if the rule asks for it. The ';'-joined Users string written during generation is the one
 * GetUserNames splits when sending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using DevExpress.XtraPrinting;
using Dalritor.Core;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Exceptions;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
using Dalritor.Core.Logging;
using Dalritor.ExpressReport;
using SysUser = Dalritor.Core.DataStruct.StandardEntities.SysUser;

namespace Dalritor.Notifications
{
    public class NotificationExecuterService : INotificationExecuterService
    {
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IReportManager _reportManager;
        private readonly IExpressReportCreator _expressReportCreator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IFileTable _fileTable;
        private readonly IFileStorage _fileStorage;
        private readonly INotificationRulesService _notificationRulesService;
        private readonly IDataStructService _dataStructService;
        private readonly INotificationQueueContextFactory _notificationQueueContextFactory;
        /// <summary>
        /// Holds the logger unwrapped from the typed logger's Instance, so every trace and error
        /// here goes through it.
        /// </summary>
        private readonly NLog.ILogger _logging;

        public NotificationExecuterService(IEntityManager entityManager, IExpressionEvaluator expressionEvaluator,
            IReportManager reportManager, IExpressReportCreator expressReportCreator,
            IExpressionParsing expressionParsing, IFileTable fileTable,
            IFileStorage fileStorage, INotificationRulesService notificationRulesService, IDataStructService dataStructService,
            INotificationQueueContextFactory notificationQueueContextFactory, ITypedLogger<NotificationExecuterService> logging)
        {
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _reportManager = reportManager;
            _expressReportCreator = expressReportCreator;
            _expressionParsing = expressionParsing;
            _fileTable = fileTable;
            _fileStorage = fileStorage;
            _notificationRulesService = notificationRulesService;
            _dataStructService = dataStructService;
            _notificationQueueContextFactory = notificationQueueContextFactory;
            _logging = logging.Instance;
        }

        /// <summary>
        /// Only queues work and sends nothing; each matching entity becomes one queue element,
        /// saved as it is written.
        /// </summary>
        public void CheckNotifications(NotificationRule rule)
        {
            _logging.Trace($"Генерация новых уведомлений для правила {rule.Name}({rule.UID})");
            _logging.Trace("Подъем подходящих сущностей");
            // PossibleChildTypes is set only when the rule lists child types, otherwise null; the
            // condition expression becomes the retrieval filter, and all properties are loaded so
            // later expressions can read them.
            var options = new RetrieveOptions(rule.DataType)
                          {
                              LoadAllChildTypes = rule.EnabledForAllChildTypes,
                              PossibleChildTypes =
                                  !string.IsNullOrEmpty(rule.ChildTypes) ? ChildTypesListTypeConverter.GetEntityTypes(rule.ChildTypes,rule.DataType.GetModel()) : null,
                              Filter = rule.ConditionExpression,
                              LoadAllProperties = true
                          };
            // Materialized once so that the Any check and the loop do not run the query twice.
            var entities = _entityManager.GetEntities(options).ToList();
            if(entities.Any())
            {
                _logging.Trace("Подходящие сущности найдены");
                // The queue context is created only when there is something to queue, shared by
                // all entities of this rule, and disposed after the loop.
                using(var context = _notificationQueueContextFactory.CreateContext())
                    foreach(var entity in entities)
                        GenerateNotificationQueueElement(rule, entity, context);
            }
            _logging.Trace($"Завершение обработки правила {rule.Name}({rule.UID})");
        }

        /// <summary>
        /// Returns without queuing when no recipients resolve; otherwise writes exactly one queue
        /// element and saves the context.
        /// </summary>
        public void GenerateNotificationQueueElement(NotificationRule rule, IEntity entity, INotificationQueueElementContext context)
        {
            _logging.Trace($"Обработка сущности {entity.UID}");
            string error;
            // The address expression must yield an array of entities; any other result becomes
            // null through the as cast and counts as no recipients.
            var addresses =
                _expressionEvaluator.Evaluate(rule.AddressExpression, entity, out error)
                                    as IArrayType<IEntity>;
            // Cast throws if any addressed entity is not a SysUser; only user names are kept, not
            // the user entities.
            var userNames = addresses?.Cast<SysUser>().Select(it => it.UserName).ToList();
            if(userNames == null || !userNames.Any())
            {
                _logging.Warn($"Обработка сущности {entity.UID} заверешена, т к адресаты не найдены");
                return;
            }
            // The subject stays an object here and is turned into text with ToString only when
            // stored, so a null subject is stored as null.
            var subject = _expressionEvaluator.Evaluate(rule.SubjectExpression, entity, out error);
            var body = default(string);
            var fileId = default(int?);
            // The body is evaluated only when the expression is neither null nor the shared
            // Expression.Empty instance; a non-string result becomes a null body through the as
            // cast.
            if(rule.BodyExpression != null && !ReferenceEquals(rule.BodyExpression, Expression.Empty))
                body = _expressionEvaluator.Evaluate(rule.BodyExpression, entity, out error) as string;
            if(rule.BodyReport != null)
            {
                _logging.Trace($"Генерация отчета {rule.BodyReport.Name} для сущности {entity.UID}");
                var report = _reportManager.GetExpressReport(rule.BodyReport);
                // Parameters start from the report's own values, read from its FakeReportEntity;
                // the rule's formulas then overwrite matching entries.
                var parameters = report.FakeReportEntity.GetParametersValues();
                var expressions = new Dictionary<string, Expression>();
                // ReportParameters has the form "A:x;B:y", giving A→x and B→y; a piece with no
                // colon or more than one is skipped, and a repeated name makes Dictionary.Add
                // throw.
                if(!string.IsNullOrEmpty(rule.ReportParameters))
                    foreach(var pairString in rule.ReportParameters.Split(';'))
                    {
                        var pair = pairString.Split(':');
                        if(pair.Length == 2)
                            expressions.Add(pair[0], _expressionParsing.Parse(pair[1]));
                    }
                // Entries whose parse gave null or Expression.Empty are ignored, so those
                // parameters keep the report's values.
                foreach(var pair in expressions.Where(p => p.Value != null && !ReferenceEquals(p.Value, Expression.Empty)))
                {
                    // FirstOrDefault over the dictionary returns a default pair with a null Key
                    // when no name matches, hence the null check; unknown parameter names are
                    // dropped.
                    var parameter = parameters.FirstOrDefault(p => p.Key.Key == pair.Key);
                    if(parameter.Key != null)
                        parameters[parameter.Key] = _expressionEvaluator.Evaluate(pair.Value, entity, out error);
                }
                var htmlStream = new MemoryStream();
                var reportData = _expressReportCreator.CreateReport(report, parameters, false);
                // Exports a single HTML file with embedded images, so the stored body needs no
                // separate image files.
                reportData.ExportToHtml(htmlStream, new HtmlExportOptions
                                                    {EmbedImagesInHTML = true, ExportMode = HtmlExportMode.SingleFile});
                // The file is stored under a random GUID name, and only its Id goes into the queue
                // element.
                fileId = _fileTable.SaveFile(Guid.NewGuid().ToString(), "html", "text/html", htmlStream).Id;
            }
            _logging.Trace(
                $"Запись в очередь сообщение CreatedAt = {DateTime.Now}; BodyString = {body}; BodyFileId = {fileId};Entity = {entity.UID.ToString()};RuleId = {rule.UID};Subject = {subject};Users = {string.Join(";", userNames)} ");
            // Users is stored as one ';'-joined string, for example "anna;bob", which GetUserNames
            // splits back on sending.
            context.AddNotificationQueueElement(new NotificationQueueElement
                                                {
                                                    CreatedAt = DateTime.Now,
                                                    BodyString = body,
                                                    BodyFileId = fileId,
                                                    Entity = entity.UID.ToString(),
                                                    RuleId = rule.UID,
                                                    Subject = subject?.ToString(),
                                                    Users = string.Join(";", userNames),
                                                    Kind = NotificationKind.Common
                                                });
            // Saving per entity commits each element on its own, even when CheckNotifications
            // shares one context across many entities.
            context.SaveChanges();
            _logging.Trace("Обработка сущности завершена");
        }

        /// <summary>
        /// Returns null only when the rule is gone. On any failure while building or saving, it
        /// returns the notification as far as it was built and skips email.
        /// </summary>
        public NotificationMessage SendNotification(NotificationQueueElement notificationQueueElement)
        {
            _logging.Trace($"Отправка уведомления {notificationQueueElement.Id})");
            var rule = _notificationRulesService.GetRule(notificationQueueElement.RuleId);
            if(rule == null)
            {
                _logging.Warn($"Отправка уведомления {notificationQueueElement.Id}) не возможна, т к не найдено правло {notificationQueueElement.RuleId}");
                return null;
            }
            // Created before the try block so the catch can still log it and return it.
            var notification = _entityManager.CreateEntity<NotificationMessage>(null);
            List<SysUser> users;
            try
            {
                notification.BodyString = notificationQueueElement.BodyString;
                // BodyStream references the stored file entity by id; the text body is copied as
                // is.
                if(notificationQueueElement.BodyFileId != null)
                    notification.BodyStream = _fileTable.GetFileById(notificationQueueElement.BodyFileId.Value);
                notification.Subject = notificationQueueElement.Subject;
                notification.Date = DateTime.Now;
                // The entity is looked up by its stored UID within the rule's data type; when it
                // is missing, the throw below is caught by this method's own catch.
                var entity = _entityManager.GetEntity(UniqueIdentifierGuid.FromString(notificationQueueElement.Entity), null, true, false, null, rule.DataType);
                if(entity == null)
                    throw new NotFoundException("NotificationMessageEntity.Entity",$"Сущность с идентификатором '{notificationQueueElement.Entity}' и типом '{rule.DataType}' не найдена. Уведомления генерировались по правилу '{rule.UID}' по условию '{rule.ConditionExpression}'");
                notification.Entity = entity;
                notification.RuleUID = rule.UID.ToString();
                var userNames = GetUserNames(notificationQueueElement).ToArray();
                // Users are matched by UserName with an IN filter, so names that no longer match
                // any user are dropped without notice.
                users = _entityManager.GetEntities<SysUser>(new RetrieveOptions<SysUser>(_dataStructService.GetModel())
                                                            {
                                                                LoadAllProperties = true,
                                                                Filter = Expression.In(Expression.EntityProperty("UserName"), userNames)
                                                            }).ToList();
                // Each found user gets one unread NotificationReadedInfo attached to the message.
                foreach(var user in users)
                {
                    var readedInfo = _entityManager.CreateEntity<NotificationReadedInfo>(null);
                    readedInfo.IsRead = false;
                    readedInfo.SysUserId = user;
                    notification.Addressees.Add(readedInfo);
                }
                _entityManager.SaveEntity(notification);
                _logging.Trace($"Отправлено уведомление: Subject = {notification.Subject}; BodyString = {notification.BodyString}; BodyStream = {notification.BodyStream?.Id}; Date = {notification.Date}; EntityUID = {notification.Entity.UID}; Users = {string.Join(",", userNames)}");
            }
            catch(Exception ex)
            {
                // Uses the resolved entity's UID when it was set, otherwise the raw UID string
                // from the queue element.
                _logging.Error(ex, $"Отправка уведомления EntityUID = '{(notification.Entity != null ? notification.Entity.UID.ToString() : notificationQueueElement.Entity)}' не состоялась! ");
                return notification;
            }
            if(rule.SendEmail)
            {
                _logging.Trace("Отправка уведомления по email");
                // The SmtpClient is built with the parameterless constructor, so host and
                // credentials come from the application's mail configuration.
                using(var smtpClient = new SmtpClient())
                    try
                    {
                        var msg = new MailMessage();
                        // An empty or malformed user Email makes MailAddress throw; the catch
                        // below then drops the whole email, not just that recipient.
                        foreach(var user in users)
                            msg.To.Add(new MailAddress(user.Email, user.Name));
                        msg.Subject = notificationQueueElement.Subject;
                        // When there is no text body but there is a stored file, the file's HTML
                        // becomes the mail body. Otherwise the text is the body, and any file goes
                        // as an attachment named Name.Extension.
                        if(notificationQueueElement.BodyString.IsNullOrEmpty() && notificationQueueElement.BodyFileId != null)
                        {
                            msg.IsBodyHtml = true;
                            // The file content is fetched from storage by its SHA-256 hash through
                            // the element's BodyFile, not through BodyFileId.
                            msg.Body = new System.IO.StreamReader(_fileStorage.LoadByHashSha256(notificationQueueElement.BodyFile.Sha256)).ReadToEnd();
                        }
                        else
                        {
                            msg.Body = notificationQueueElement.BodyString;
                            if(notificationQueueElement.BodyFileId != null)
                                msg.Attachments.Add(new Attachment(_fileStorage.LoadByHashSha256(notificationQueueElement.BodyFile.Sha256),
                                                                   notificationQueueElement.BodyFile.Name + "." + notificationQueueElement.BodyFile.Extension));
                        }
                        smtpClient.Send(msg);
                    }
                    catch(Exception ex)
                    {
                        // Email errors are only logged; the saved notification is still returned.
                        _logging.Error(ex, "Не удалось отправить e-mail. ");
                    }
                _logging.Trace("Отправка уведомления по email успешно завершена");
            }
            _logging.Trace("Отправка уведомления успешно завершена");
            return notification;
        }

        /// <summary>
        /// Splits on ';' as written in GenerateNotificationQueueElement; an empty Users string
        /// yields a single empty name.
        /// </summary>
        public IEnumerable<string> GetUserNames(NotificationQueueElement notificationQueueElement)
        {
            return notificationQueueElement.Users.Split(';');
        }
    }
}
