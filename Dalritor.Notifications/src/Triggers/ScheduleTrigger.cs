/*
 * Defines a trigger kind, named "Schedule" and marked for the scheduler, whose only extra state is
 * a cron expression. GetParameters and RestoreParameters round-trip that value under the key
 * "CronExpression" alongside the base trigger's parameters, and Validate adds an error when it is
 * missing.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers;

namespace Dalritor.Notifications.Triggers
{
    public class ScheduleTrigger : Trigger, IOnSchedulerTrigger
    {
        public ScheduleTrigger(EntityType entityType, IExpressionParsing expressionParsing) : base(entityType, expressionParsing)
        {
        }

        public static string TypeName = "Schedule";

        /// <summary>
        /// Крон выражение, обрисовывающее частоту события
        /// </summary>
        public string CronExpression { get; set; }

        public override string GetTypeName()
        {
            return TypeName;
        }

        #region Implementation ITriggerable

        public override void RestoreParameters(List<TriggerParameter> triggerParameters)
        {
            base.RestoreParameters(triggerParameters);

            // Entries of any other type are ignored; if several carry "CronExpression", the last
            // one wins.
            foreach (var p in triggerParameters)
            {
                switch (p.Type)
                {
                    case "CronExpression":
                        // The string is stored as given; nothing here parses or checks it as cron
                        // syntax.
                        CronExpression = p.Value;
                        break;
                }
            }
        }

        public override Dictionary<string, string> GetParameters()
        {
            var basePrm = base.GetParameters();
            // Dictionary.Add throws if the base result already holds this key; a null
            // CronExpression is stored as null.
            basePrm.Add("CronExpression", CronExpression);
            return basePrm;
        }

        public override IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator)
        {
            var baseErrors = base.Validate(expressionValidator);
            // When the base returns a List, that list is reused and extended rather than copied.
            var errors = baseErrors as List<ValidationModelResult> ?? baseErrors.ToList();

            // Only null or empty fails; a whitespace-only expression passes this check.
            if (string.IsNullOrEmpty(CronExpression))
            {
                errors.Add(new ValidationModelResult(ValidationResultLevel.Error,
                    "У триггера обязательно должно быть задана частота срабатывания",
                    new[]
                    {
                        "Триггеры",
                        $"Тип '{EntityType.DisplayName}'",
                        $"Триггер: {Name}"
                    }, UID.ToString()));
            }

            return errors;
        }
        #endregion
    }
}
