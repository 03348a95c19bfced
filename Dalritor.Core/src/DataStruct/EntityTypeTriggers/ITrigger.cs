using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers
{
    /// <summary>
    /// Business rule on an entity type: an optional condition plus an ordered set of actions.
    /// </summary>
    public interface ITrigger
    {
        Guid UID { get; set; }
        
        /// <summary>
        /// Тип списка объектов, приему комплекса логических операций
        /// </summary>
        EntityType EntityType { get; }
        /// <summary>
        /// Описание бизнес правила обработки списка объектов
        /// <para>
        /// Атрибут являетсе локализованным
        /// Локализованная копия хранится в таблице EntityTypeTriggers
        /// </para>
        /// </summary>
        String Name { get; set; }
        /// <summary>
        /// Признак того, вызывать обработчик события для всех назначенных типов напрямую или только для указанных
        /// <para><c>True</c> Вызывать напрямую</para>
        /// <para><c>False</c> Вызывать только для заданного типа</para>
        /// </summary>
        bool UseForAllChildTypes { get; set; }
        /// <summary>
        /// Список типов, для которых можно вызывать обработчик событий
        /// <para>Значение атрибута не учитывается, если атрибут <see cref="UseForAllChildTypes"/> установлен в состояние true</para>
        /// </summary>
        IEnumerable<string> UseForChildTypes { get; set; }
        /// <summary>
        /// Parsed form of Condition; keep the two in sync.
        /// </summary>
        Dalritor.Core.DataStruct.EntityFilter.Expression ConditionExpression { get; }
        String Condition { get; set; }
        IEnumerable<IAction> Actions { get; }
        void AddAction(IAction action);
        void ClearActions();
        /// <summary>
        /// Expects the same parameter set that GetParameters produced for this trigger type.
        /// </summary>
        void RestoreParameters(List<TriggerParameter> triggerParameters);
        Dictionary<string, string> GetParameters();
        string GetTypeName();
        IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator);
    }
}
