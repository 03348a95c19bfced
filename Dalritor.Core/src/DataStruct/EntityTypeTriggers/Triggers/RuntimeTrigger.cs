using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers
{
    public abstract class RuntimeTrigger : Trigger, IOnRuntimeTrigger
    {
        #region Constructors (1)

        protected RuntimeTrigger(EntityType entityType, IExpressionParsing expressionParsing)
            : base(entityType, expressionParsing)
        {
        }

        #endregion Constructors

        #region Public Methods (1)

        /// <summary> Запускает триггер на условии </summary>
        /// <param name="entityType">Тип объекта, для которого выполняются события</param>
        /// <param name="entitiesForTrigger">Объекты, для которых требуется выполнить события</param>
        /// <param name="expressionEvaluator">Провайдер для выполнения выражений</param>
        /// <param name="entitiyManager">Интерфейс для вычисления запросов агрегации к БД</param>
        /// <returns>Набор результатов, выполненных событий</returns>
        public IEnumerable<IRuntimeTriggerActionResult> RunTriggerActions(EntityType entityType, List<IEntity> entitiesForTrigger, IExpressionEvaluator expressionEvaluator, IEntityManager entitiyManager)
        {
            // Результат выполнения
            List<IRuntimeTriggerActionResult> result = new List<IRuntimeTriggerActionResult>();

            // Пробегаемся по объектам, для которых выполняемся триггер
            foreach (var entity in entitiesForTrigger)
            {
                // The evaluation error text is not read. A failed evaluation simply leaves the
                // record without actions.
                string error;
                // Применяем к объекту условие
                object conditionValue = expressionEvaluator.Evaluate(Condition, entity, out error, null, null, false, true);

                // Only a boolean true fires. Null, false and non-boolean results all skip the
                // record.
                if (conditionValue != null && conditionValue is bool && (bool)conditionValue)
                {
                    // Если условие выполняется - выполняем события
                    foreach (var action in Actions.OfType<IRuntimeAction>())
                    {
                        result.AddRange(action.RunAction(entity, expressionEvaluator, entitiyManager));
                    }
                }
            }

            // A null entity list throws. An empty list, or no matching records, gives an empty
            // result.
            return result;
        }

        #endregion Public Methods
    }
}
