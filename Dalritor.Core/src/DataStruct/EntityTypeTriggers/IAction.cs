using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    /// <summary>
    /// Action run by a trigger; its parameters are saved as strings and restored on load.
    /// </summary>
    public interface IAction
    {
        ITrigger Trigger { get; }
        /// <summary>
        /// Описание триггерного действия
        /// <para>
        /// Атрибут являетсе локализованным
        /// Локализованная копия хранится в таблице EntityTypeTriggerActions
        /// </para>
        /// </summary>
        String Name { get; set;}
        /// <summary>
        /// Unique object ID
        /// </summary>
        Guid UID { get; set; }
        /// <summary>
        /// Expects the same parameter set that GetParameters produced for this action type.
        /// </summary>
        void RestoreParameters(List<TriggerActionParameter> actionsParameter);
        /// <summary>
        /// Reports the types and properties the action uses, so model changes can detect which
        /// actions depend on them.
        /// </summary>
        String GetUsedTypes(EntityType type, IEntityManager entityManager);
        String GetUsedProperties(IRuntimePropertyInfo property, IEntityManager entityManager);
        string GetTypeName();
        Dictionary<string, string> GetParameters();
        IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator);
    }
}
