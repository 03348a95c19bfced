using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Параметры поиска объектов
    /// </summary>
    public class SearchEntityContext
    {
        /// <summary>
        /// Имя элемента управления поиска
        /// </summary>
        public string ControlName { get; set; }

        public EntityType EntityType { get; set; }

        public EntityType[] ChildTypes { get; set; }

        public ListViewSettings ListViewSettings { get; set; }

        public Expression Filter { get; set; }

        public int? MaxCount { get; set; }

        /// <summary>
        /// Текстовый фильтр
        /// </summary>
        public string ContainsFilter { get; set; }

        /// <summary>
        /// Начать поиск сразу при открытии
        /// </summary>
        public bool StartSearch { get; set; }
    }
}
