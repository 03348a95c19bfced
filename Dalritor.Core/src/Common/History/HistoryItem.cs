using System;
using System.Linq;

namespace Dalritor.Core.Common.History
{
    /// <summary>
    /// Сохранённый путь: категория (например, профиль) и точки пути
    /// </summary>
    [Serializable]
    public class HistoryItem
    {
        public HistoryItem(IUniqueIdentifier categoryId, object[] pathPoints)
        {
            CategoryId = categoryId;
            PathPoints = pathPoints;
        }

        /// <summary>
        /// Идентификатор категории пути
        /// </summary>
        public IUniqueIdentifier CategoryId { get; private set; }

        /// <summary>
        /// Точки пути
        /// </summary>
        public object[] PathPoints { get; private set; }

        public override string ToString()
        {
            return CategoryId + ":" + string.Join("/", (PathPoints ?? new object[0]).Select(point => point?.ToString()));
        }
    }
}
