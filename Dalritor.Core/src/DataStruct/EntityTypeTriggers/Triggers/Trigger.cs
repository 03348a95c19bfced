/*
 * The base for every trigger kind. It holds the owning entity type, a name, a condition expression
 * string, the child-type scope and an action list. Settings are persisted as string name/value
 * pairs: RestoreParameters reads them, and subclasses extend both it and GetParameters with their
 * own keys after calling the base. Validate checks the name, parses the condition against the
 * entity type, and then collects each action's own validation.
 */
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EF;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.Activities.Validation;
using System;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers
{
    public abstract class Trigger : ITrigger
    {
        #region Private Fields (2)
       
		private readonly IExpressionParsing _expressionParsing;
		/// <summary>
		/// Private so Actions can expose a sorted view; AddAction and ClearActions are the only
		/// members that change it.
		/// </summary>
		private readonly List<IAction> _actions = new List<IAction>();
		
		#endregion

		#region Constructors (1)

		protected Trigger(EntityType entityType, IExpressionParsing expressionParsing)
        {
            _expressionParsing = expressionParsing;
            EntityType = entityType;
            UseForChildTypes = new List<string>();

        }

        #endregion Constructors
		
		#region Public Properties (7)

		public Guid UID { get; set; }

        public EntityType EntityType { get; }

        public string Name { get; set; }

        public bool UseForAllChildTypes { get; set; }

        public IEnumerable<string> UseForChildTypes { get; set; }

        /// <summary>
        /// Parsed anew from the current Condition on every access; nothing is cached.
        /// </summary>
        public Expression ConditionExpression => _expressionParsing.Parse(Condition);

        public string Condition { get; set; }

        /// <summary>
        /// Sorted by name on each enumeration, so actions run and validate in name order whatever
        /// order they were added in.
        /// </summary>
        public IEnumerable<IAction> Actions => _actions.OrderBy(it => it.Name);

		#endregion Public Properties

		#region Public Methods (5)

		public void AddAction(IAction action)
        {
            _actions.Add(action);
        }

        public void ClearActions()
        {
            _actions.Clear();
        }

        public abstract string GetTypeName();

        public virtual void RestoreParameters(List<TriggerParameter> triggerParameters)
        {
            foreach (var setting in triggerParameters)
            {
                switch (setting.Type)
                {
                    case "Name":
                        Name = setting.Value;
                        break;
                    case "Condition":
                        Condition = setting.Value;
                        break;
                    case "UseForAllChildTypes":
                        // Unlike the subclass flags, a null value here means false.
                        UseForAllChildTypes = setting.Value != null && bool.Parse(setting.Value);
                        break;
                    case "UseForChildTypes":
                        // Split on ';' to match the join in GetParameters. A null value throws
                        // NullReferenceException, and an empty string gives one empty entry.
                        UseForChildTypes = setting.Value.Split(';');
                        break;
                    default:
                        break;
                }
            }
        }

        public virtual Dictionary<string, string> GetParameters()
        {
            // When no child types are listed, the entity type's own name is written, so a later
            // restore yields a one-item list with that name rather than an empty one.
            return new Dictionary<string, string>()
            {  
                { "Name",  Name}, 
                { "Condition", Condition}, 
                { "UseForAllChildTypes", UseForAllChildTypes.ToString() }, 
                { "UseForChildTypes", UseForChildTypes != null && UseForChildTypes.Any() ? string.Join(";", UseForChildTypes) : EntityType.Name}
            };
        }

        public virtual IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator)
        {
            var validationResults = new List<ValidationModelResult>();
            if (string.IsNullOrEmpty(Name))
            {
                validationResults.Add(new ValidationModelResult(ValidationResultLevel.Error, "У триггера обязательно должно быть задано имя", new[] { "Триггеры", $"Тип '{EntityType.DisplayName}'" },
                    UID.ToString()));
            }

            // Only a non-empty condition is parsed. Each parse error becomes a result at its own
            // level, with the path extended to point at the condition.
            if (string.IsNullOrEmpty(Condition))
            {
                validationResults.Add(new ValidationModelResult(ValidationResultLevel.Error, "У триггера обязательно должно быть задано условие срабатывания", new[] { "Триггеры", $"Тип '{EntityType.DisplayName}'", $"Триггер: {Name}" },
                    UID.ToString()));

            }
            else
            {
                var errors = new List<Expressions.ExpressionError>();
				_expressionParsing.ParseFilter(Condition, new EntityTypeContext(EntityType), errors, expressionValidator);
				foreach (var expressionError in errors)
				{
					validationResults.Add(new ValidationModelResult(expressionError.Level, expressionError.Message, new[] { "Триггеры", $"Тип '{EntityType.DisplayName}'", $"Триггер: {Name}", "Условие срабатывания" }, UID.ToString()));
				}
            }

            // Action results come after the trigger's own, in the same name order as Actions.
            foreach (var action in Actions)
            {
                validationResults.AddRange(action.Validate(expressionValidator));
            }

            return validationResults;
        }

        #endregion Public Methods
    }
}
