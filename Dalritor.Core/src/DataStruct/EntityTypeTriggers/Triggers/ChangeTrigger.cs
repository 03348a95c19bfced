/*
 * A runtime trigger bound to one property of its entity type. It fires when that exact property is
 * reported. With UseForAllChildTypes set, it also fires for an inherited property of the same name
 * on a type derived from the property's type. The property is restored by name from the stored
 * "Property" parameter and written back the same way. Validate adds an error when no property is
 * set, on top of the base checks.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Activities.Validation;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers
{
    public class ChangeTrigger : RuntimeTrigger, IOnChangeTrigger
    {
        #region Constructors (1)

        public ChangeTrigger(EntityType entityType, IExpressionParsing expressionParsing)
            : base(entityType, expressionParsing)
        {
        }

        #endregion Constructors

		#region Public Static Fields (1)

		public static string TypeName = "Change";

        #endregion

        #region Public Properties (1)

        /// <summary>
        /// Null until RestoreParameters meets a "Property" setting. TriggerShouldFire calls Equals
        /// on it without a check, so it must be set before that call.
        /// </summary>
        public IRuntimePropertyInfo Property { get; set; }

        #endregion Public Properties

        #region Public Methods (2)

        public bool TriggerShouldFire(IRuntimePropertyInfo property)
        {
            // && binds tighter than ||, so an exact match fires on its own; otherwise all four
            // inherited-property conditions must hold. Example: Property Title is declared on type
            // A, and B reflects the inherited Title; B's Title fires only when UseForAllChildTypes
            // is true.
            return Property.Equals(property) || UseForAllChildTypes && property.IsInherited && Property.Name.Equals(property.Name) && property.ReflectedType.InheritsFrom(Property.ReflectedType);
        }

        public override string GetTypeName()
        {
            return TypeName;
        }

        #endregion Public Methods

        #region Public Overrides (3)

        public override void RestoreParameters(List<TriggerParameter> triggerParameters)
        {
            base.RestoreParameters(triggerParameters);

            // собственные настройки
            foreach (var setting in triggerParameters)
            {
                switch (setting.Type)
                {
                    case "Property":
                        // Resolved by name against the trigger's own EntityType. If several
                        // "Property" entries are present, the last one wins.
                        Property = EntityType.GetProperty(setting.Value);
                        break;
                }
            }
        }

        public override Dictionary<string, string> GetParameters()
        {
            var parameters = base.GetParameters();
            // Stores the name rather than the object so RestoreParameters can resolve it again;
            // writes null when no property is set.
            parameters.Add("Property", Property != null ? Property.Name : null);
            return parameters;
        }
        public override IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator)
        {
            var result = base.Validate(expressionValidator);
            // Reuses the base list when it already is a List, so the extra error is appended after
            // the base results.
            var retVal = result as List<ValidationModelResult> ?? result.ToList();
            if (string.IsNullOrEmpty(Property?.Name))
            {
                retVal.Add(new ValidationModelResult(ValidationResultLevel.Error,
                    "У триггера обязательно должно быть задано свойство", new[] { "Триггеры", $"Тип '{EntityType.DisplayName}'", $"Триггер: {Name}" },
                    UID.ToString()));
            }
            return retVal;
        }

        #endregion Public Overrides
    }
}
