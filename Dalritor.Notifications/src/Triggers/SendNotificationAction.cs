/*
 * Trigger action that queues a notification for an entity under a configured rule. The rule is
 * stored among the trigger's parameters by its UID and restored through the rules service. Runtime
 * execution queues one element per non-new entity through the executer service. The SQL path
 * instead emits one INSERT…SELECT that queues every affected row at once. Validation reports an
 * action that has no rule.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using TriggerAction = Dalritor.Core.DataStruct.EntityTypeTriggers.Actions.TriggerAction;

namespace Dalritor.Notifications.Triggers
{
	public class SendNotificationAction : TriggerAction, IRuntimeAction, IAction, ISqlAction
	{
		private readonly INotificationRulesService _notificationRulesService;

		private readonly INotificationExecuterService _notificationExecuterService;

		private readonly INotificationQueueContextFactory _notificationQueueContextFactory;

		/// <summary>
		/// Key under which the module registers this action and by which GetTypeName identifies it.
		/// </summary>
		public static string TypeName = "SendNotification";

		public NotificationRule Rule { get; set; }

		public SendNotificationAction(ITrigger trigger, INotificationRulesService notificationRulesService, INotificationExecuterService notificationExecuterService, INotificationQueueContextFactory notificationQueueContextFactory)
		: base(trigger)
		{
			_notificationRulesService = notificationRulesService;
			_notificationExecuterService = notificationExecuterService;
			_notificationQueueContextFactory = notificationQueueContextFactory;
		}

		/// <summary>
		/// Returns null regardless of its arguments.
		/// </summary>
		public override string GetUsedTypes(EntityType type, IEntityManager entityManager)
		{
			return null;
		}

		public override string GetUsedProperties(IRuntimePropertyInfo property, IEntityManager entityManager)
		{
			// Returns empty text regardless of its arguments.
			return "";
		}

		public override string GetTypeName()
		{
			return TypeName;
		}

		public override void RestoreParameters(List<TriggerActionParameter> actionsParameter)
		{
			base.RestoreParameters(actionsParameter);
			// Only a parameter of type "Rule" is read; if none is present, Rule stays null and
			// Validate reports it. Guid.Parse throws on text that is not a GUID.
			foreach (TriggerActionParameter item in actionsParameter)
			{
				if (item.Type == "Rule")
				{
					Rule = _notificationRulesService.GetRule(Guid.Parse(item.Value));
				}
			}
		}

		public override Dictionary<string, string> GetParameters()
		{
			Dictionary<string, string> parameters = base.GetParameters();
			// Stored under the same "Rule" key RestoreParameters reads; the value is null when no
			// rule is set. Dictionary.Add throws if the base parameters already contain this key.
			parameters.Add("Rule", Rule?.UID.ToString());
			return parameters;
		}

		public IEnumerable<IRuntimeTriggerActionResult> RunAction(IEntity entity, IExpressionEvaluator expressionEvaluator, IEntityManager entityManager)
		{
			List<SendNotificationActionResult> results = new List<SendNotificationActionResult>();
			// New entities are skipped and yield an empty result list.
			if (entity.IsNew)
			{
				return results;
			}
			// A fresh queue context per call, disposed once the element has been generated.
			using (INotificationQueueElementContext context = _notificationQueueContextFactory.CreateContext())
			{
				_notificationExecuterService.GenerateNotificationQueueElement(Rule, entity, context);
				results.Add(new SendNotificationActionResult
				{
					Entity = entity,
					Rule = Rule
				});
			}
			return results;
		}

		/// <summary>
		/// Rule must be set, since its UID is read directly. The generated INSERT…SELECT copies
		/// rows of the model view for the entity type into dbo.EntityNotificationQueueElements. For
		/// an entity type named Order, the view read is model.vOrder.
		/// </summary>
		public void GenerateActionSql(EntityType entityType, List<SqlQueryBase> result, IQueryBuilder queryBuilder, string alias)
		{
			string tableName = "trigger_EntityNotificationQueueElement";
			// Limits the insert to rows whose UID appears in the temporary table named by alias,
			// prefixed with "#".
			SqlCondition whereCondition = new SqlCondition(new SqlAliasableObject(new string[] { "v_" + tableName, "UID" }), SqlRelationOperators.In, new SqlSelectQuery
			{
				From = new SqlFromClause(new string[] { "#" + alias }),
				Columns = 
				{
					new SqlAliasableObject("UID")
				}
			}.SurroundWithBracket());
			result.Add(new SqlInsertFromQuery
			{
				Condition = whereCondition,
				SetPairs = 
				{
					new SqlSetQueryPair(new SqlAliasableObject("Entity"), new SqlAliasableObject(new string[] { "v_" + tableName, "UID" })),
					new SqlSetQueryPair(new SqlAliasableObject("RuleId"), new SqlConstant(Rule.UID)),
					new SqlSetQueryPair(new SqlAliasableObject("EntityTypeName"), new SqlConstant(entityType.Name)),
					new SqlSetQueryPair(new SqlAliasableObject("CreatedAt"), new SqlConstant(DateTime.Now))
				},
				Table = new SqlAliasableObject(new string[] { "dbo", "EntityNotificationQueueElements" }),
				From = new SqlFromClause
				{
					Tables = new SqlFromTableList
					{
						new SqlFromTable
						{
							// The view is aliased so the UID column and the condition above refer
							// to it unambiguously.
							Table = new SqlAliasableObject(new string[2]
							{
								"model",
								"v" + entityType.Name
							}, "v_" + tableName)
						}
					}
				}
			});
		}

		public override IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator)
		{
			IEnumerable<ValidationModelResult> baseResults = base.Validate(expressionValidator);
			List<ValidationModelResult> results = base.Validate(expressionValidator) as List<ValidationModelResult> ?? baseResults.ToList();
			// The error carries a navigation path (triggers, entity type, trigger, action) and
			// this action's UID so the UI can locate the action.
			if (Rule == null)
			{
				results.Add(new ValidationModelResult(ValidationResultLevel.Error, "У действия '" + Name + "'в триггере '" + base.Trigger.Name + "' должно быть указано правило.", new string[4]
				{
					"Триггеры",
					$"Тип '{base.Trigger.EntityType.DisplayName}'",
					$"Триггер: {base.Trigger.Name}",
					$"Действие: {Name}"
				}, UID.ToString()));
			}
			return results;
		}
	}
}
