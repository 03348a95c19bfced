using System.Collections.Generic;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Обобщенный интерфейс хранилища объектов
    /// </summary>
    public interface IStorage<T>
    {
        /// <summary>
        /// Процедура сохранения объектов в хранилище
        /// </summary>
        /// <param name="items">Сохраняемые объекты</param>
        void SaveItems(IEnumerable<T> items);

        /// <summary>
        /// Фукнция загрузки объектов из хранилища
        /// </summary>
        /// <returns>Список загруженных объектов</returns>
        IEnumerable<T> LoadItems();
    }
}
