/*
 * Reports where report views, notification rules, entity types and properties are used by
 * notification rules and triggers, as readable text lines. SearchDependencies picks a search by
 * the runtime type of the dependency. Report views are matched by the report UID stored in rule
 * records, and rules by SendNotificationAction entries in the triggers of business types. For
 * entity types and properties, GetUsages re-parses every stored rule's formulas against its data
 * type and asks each parsed expression what it uses. When nothing is found, the result is an empty
 * sequence or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core;
using Dalritor.Core.Common.Exceptions;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Dependency;
using Dalritor.ExpressReport;
using Dalritor.Notifications.Triggers;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Notifications
{
    public class NotificationsDependencyProvider : IDalritorDependencyProvider
    {
        /// <summary>
        /// This field and _notificationRuleInfoContextFactory have the same type and are injected
        /// separately; this one serves the report search and the other the formula scan.
        /// </summary>
        private readonly INotificationRuleInfoContextFactory _notificationRuleInfoRepositoryContextFactory;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly INotificationRuleInfoContextFactory _notificationRuleInfoContextFactory;
        private readonly IReportManager _reportManager;
        private readonly ITriggersService _triggersService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionValidator _expressionValidator;

        public NotificationsDependencyProvider(INotificationRuleInfoContextFactory notificationRuleInfoRepositoryContextFactory,
            IDataStructService dataStructService, IExpressionParsing expressionParsing, INotificationRuleInfoContextFactory notificationRuleInfoContextFactory,
            IReportManager reportManager, ITriggersService triggersService, IEntityManager entityManager, IExpressionValidator expressionValidator)
        {
            _notificationRuleInfoRepositoryContextFactory = notificationRuleInfoRepositoryContextFactory;
            _dataStructService = dataStructService;
            _expressionParsing = expressionParsing;
            _notificationRuleInfoContextFactory = notificationRuleInfoContextFactory;
            _reportManager = reportManager;
            _triggersService = triggersService;
            _entityManager = entityManager;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// Type checks run in the order shown and the first match wins; any other dependency yields
        /// an empty array.
        /// </summary>
        public IEnumerable<String> SearchDependencies(IDalritorDependency dependency)
        {
            var reportView = dependency as ReportView;
            if(reportView != null)
                return SearchReportView(reportView);
            var notificationRule = dependency as NotificationRule;
            if(notificationRule != null)
                return SearchNotifications(notificationRule);
            var type = dependency as EntityType;
            if(type != null)
            {
                var usages = GetEntityTypeUsages(type);
                // The single usage text is wrapped as a one-element sequence; an empty text
                // becomes an empty list.
                return string.IsNullOrEmpty(usages) ? new List<string>() : new[] { usages };
            }
            var property = dependency as IRuntimePropertyInfo;
            if(property != null)
            {
                var usages = GetPropertyUsages(property);
                return string.IsNullOrEmpty(usages) ? new List<string>() : new[] { usages };
            }
            return new string[0];
        }

        private IEnumerable<String> SearchNotifications(NotificationRule notificationRule)
        {
            var result = new List<String>();
            var actions = new List<Dalritor.Core.DataStruct.EntityTypeTriggers.IAction>();
            // Scans the triggers of every business type in the current model and keeps only
            // SendNotificationAction actions whose Rule equals the given rule under ==.
            foreach(var entityType in _dataStructService.GetModel().GetBusinessTypes())
                actions.AddRange(_triggersService.GetTriggersForType(entityType).SelectMany(it => it.Actions)
                                                 .Where(it => it is SendNotificationAction && ((SendNotificationAction) it).Rule == notificationRule));
            if(actions.Count > 0)
            {
                if(result.Count > 0)
                    result.Add(Environment.NewLine);
                // A header line comes first, then one line per matching action naming the action
                // and its trigger, each ending with a newline.
                result.Add(Resources.ReportListControl_Notifications);
                result.AddRange(actions.Select(it => string.Format("Действие '{0}' в триггере '{1}'", it.Name, it.Trigger.Name) + Environment.NewLine));
            }
            return result;
        }

        private IEnumerable<String> SearchReportView(ReportView reportView)
        {
            var result = new List<String>();
            // Collects the names of rules that use this report; Distinct removes repeats, so two
            // records sharing a name are listed once.
            var names =
                _notificationRuleInfoRepositoryContextFactory.CreateContext().FindByReportUid(reportView.UID).Select(n => n.Name).Distinct().ToArray();
            if(names.Length != 0)
            {
                if(result.Count > 0)
                    result.Add(Environment.NewLine);
                result.Add(Resources.ReportListControl_Notifications);
                result.AddRange(names);
            }
            return result;
        }

        /// <summary>
        /// An entity type counts as used when a rule formula uses it or when the rule's child type
        /// list names it.
        /// </summary>
        public string GetEntityTypeUsages(EntityType type)
        {
            return GetUsages((expr, context) => expr.GetUsedTypes(context, _entityManager).Contains(type),
                             entityType => entityType == type);
        }

        public string GetPropertyUsages(IRuntimePropertyInfo property)
        {
            // A property matches by name and declaring type; the child type check always returns
            // false, since properties cannot be listed there.
            return GetUsages((expr, context) => expr.GetUsedProperties(context, _entityManager).Keys.Any(it => it.Name == property.Name && it.DeclaringType == property.DeclaringType),
                             entityType => false);
        }

        /// <summary>
        /// Rules are handled per data type, and each of their formulas is re-parsed before the
        /// supplied predicate checks it. The output is a header line, then "Тип Caption:" blocks,
        /// each holding a "\tУведомление Name :" line per affected rule followed by its "\t\t…"
        /// item lines.
        /// </summary>
        private string GetUsages(Func<Expression, EntityTypeContext, bool> expressionHasDependency, Func<EntityType, bool> entityTypeHasDependency)
        {
            var result = "";
            // Each group holds all rule records sharing one DataTypeId, and the group key is that
            // id.
            foreach(var deletedEntityTypeId in _notificationRuleInfoContextFactory.CreateContext().GetAllRuleInfos().GroupBy(it => it.DataTypeId))
            {
                var model = _dataStructService.GetModel();
                var entityType = model.GetEntityType(deletedEntityTypeId.Key);
                // Formulas are parsed in the context of the rule's data type, the same type the
                // rule evaluates them against.
                var context = new EntityTypeContext(entityType);
                var notifications = "";
                foreach(var notificationRuleInfo in deletedEntityTypeId)
                {
                    var subnotifications = new List<string>();
                    // The address formula is parsed as an array of SysUser, the shape
                    // GenerateNotificationQueueElement expects from it.
                    var type = ExpressionType.ArrayEntityType(ExpressionType.EntityType(model.GetEntityType("SysUser")));
                    bool success;
                    // When a formula fails to parse, success is false and that formula is skipped,
                    // so an unparsable formula is never reported as a usage.
                    var expression = _expressionParsing.Parse(notificationRuleInfo.AddressExpression, context, type,_expressionValidator, out success);
                    if(success)
                        if(expressionHasDependency(expression, context))
                            subnotifications.Add("\t\tФормула для списка адресатов");
                    // Body and subject are both parsed with the model's string type.
                    var bodyType = ExpressionType.GetStringType(model);
                    expression = _expressionParsing.Parse(notificationRuleInfo.BodyExpression, context, bodyType, _expressionValidator, out success);
                    if(success)
                        if(expressionHasDependency(expression, context))
                            subnotifications.Add("\t\tФормула для тела уведомления ");
                    // The condition is parsed as a filter rather than as a typed value expression.
                    expression = _expressionParsing.ParseFilter(notificationRuleInfo.ConditionExpression, context, _expressionValidator, out success);
                    if(success)
                        if(expressionHasDependency(expression, context))
                            subnotifications.Add("\t\tФормула для условия отправки уведомления");
                    expression = _expressionParsing.Parse(notificationRuleInfo.SubjectExpression, context, bodyType, _expressionValidator, out success);
                    if(success)
                        if(expressionHasDependency(expression, context))
                            subnotifications.Add("\t\tФормула для темы уведомления");
                    // Report parameters are checked only when both the parameter string and a body
                    // report UID are present, and only names the report actually defines are
                    // parsed.
                    if(notificationRuleInfo.ReportParameters != null)
                        if(notificationRuleInfo.BodyReportUID != null)
                        {
                            var report = _reportManager.GetReport(notificationRuleInfo.BodyReportUID.Value);
                            foreach(var pairString in notificationRuleInfo.ReportParameters.Split(';'))
                            {
                                var pair = pairString.Split(':');
                                if(pair.Length == 2)
                                {
                                    var parameter = report.Parameters.FirstOrDefault(p => p.Key == pair[0]);
                                    if(parameter != null)
                                    {
                                        // "<colon>" and "<semicolon>" are turned back into ':' and
                                        // ';' before parsing, and the formula is parsed with the
                                        // type that the report parameter expects.
                                        expression =
                                            _expressionParsing.Parse(pair[1].Replace("<colon>", ":").Replace("<semicolon>", ";"), context,
                                                                     parameter.GetPropertyExpressionType(model),
                                                                     _expressionValidator, out success);
                                        if(success)
                                            if(expressionHasDependency(expression, context))
                                                subnotifications.Add(string.Format("\t\tПараметр отчета:{0} - формула", pair[0]));
                                    }
                                }
                            }
                        }
                    // Child types are ';'-separated entity type names; empty pieces are removed,
                    // and each name is resolved in the data type's model.
                    if(!string.IsNullOrEmpty(notificationRuleInfo.ChildTypes))
                        foreach(var entityName in notificationRuleInfo.ChildTypes.Split(new[] {";"}, StringSplitOptions.RemoveEmptyEntries))
                            if(entityTypeHasDependency(entityType.Model.GetEntityType(entityName)))
                                subnotifications.Add("\t\tТип в Дочерних типах");
                    // A rule appears only when at least one of its formulas or child types
                    // matched; its name is on a tab-indented line with the matches below it.
                    if(subnotifications.Any())
                        notifications += Environment.NewLine + "\t" + $"Уведомление {notificationRuleInfo.Name} :" + Environment.NewLine +
                                         string.Join(Environment.NewLine, subnotifications);
                }

                // A data type's block is added only when one of its rules matched, headed by the
                // type's caption.
                if(!string.IsNullOrEmpty(notifications))
                    result += $"Тип {entityType.GetCaption()}:" + notifications;
            }
            // The overall header is added only when something was found; otherwise the caller gets
            // an empty string and returns an empty sequence.
            if(!string.IsNullOrEmpty(result))
            {
                result = $"Уведомления: {Environment.NewLine}{result}";
                return result;
            }
            return "";
        }
    }
}
