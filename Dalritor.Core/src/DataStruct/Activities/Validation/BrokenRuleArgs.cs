using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
    /// <summary>
    /// Содержит данные о нарушенном правиле
    /// </summary>
    public class BrokenRuleArgs
    {
        /// <summary>
        /// Returns a read-only view built from the current list of descriptions.
        /// </summary>
        public ReadOnlyCollection<BrokenRuleItem> DescriptionList => _descriptions.ToReadOnlyCollection();

        public bool IsError => _descriptions.Any(r => r.ResultType == CheckResultType.Error);
        /// <summary>
        /// A warning means there are some descriptions and none of them is an error.
        /// </summary>
        public bool IsWarning => IsSuccess == false && IsError == false;
        public bool IsSuccess => _descriptions.Any() == false;

        /// <summary>
        /// Было ли оповещение о нарушении паравил обработано - нарушение правил было обработано
        /// </summary>
        public bool Handled { get; set; }

        private readonly IList<BrokenRuleItem> _descriptions = new List<BrokenRuleItem>();

        /// <summary>
        /// Заголовок списка нарушений
        /// </summary>
        public string DescriptionPrefix { get; set; }


        /// <summary>
        /// Each message is followed by a line break, including the last one. An empty list gives
        /// only the prefix.
        /// </summary>
        public string Description =>
            (DescriptionPrefix ?? string.Empty)
            + _descriptions.Aggregate(string.Empty, (current, description) => current + (description.Message + Environment.NewLine));

        /// <summary>
        /// Добавление нового сообщения о нарушении правил
        /// </summary>
        /// <param name="description">сообщение</param>
        public void AddDescription(string description, IEntity entity, CheckResultType resultType = CheckResultType.Error)
        {
            _descriptions.Add(new BrokenRuleItem(description, entity, resultType));
        }

        /// <summary>
        /// Clears the messages and the Handled flag so the same instance can be reused for another
        /// check.
        /// </summary>
        public void Reset()
        {
            _descriptions.Clear();
            Handled = false;
        }
    }

    /// <summary>
    /// Нарушенное правило
    /// </summary>
    public class BrokenRuleItem
    {
        public BrokenRuleItem(string message, IEntity entity, CheckResultType resultType)
        {
            Message = message;
            ResultType = resultType;
            Entity = entity;
        }

        /// <summary>
        /// Сообщение о нарушении
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Объект, для которого сообщение с нарушением возникло
        /// </summary>
        public IEntity Entity { get; set; }

        /// <summary>
        /// Тип нарушения
        /// </summary>
        public CheckResultType ResultType { get; set; }
    }
}
