using System.Collections.Generic;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Описывает атрибутику учёта ресурса для определённого пути
    /// </summary>
    public interface IResourcesForInheritancePath<out T> where T: IDetailBase
    {     
        /// <summary>
        /// Ресурсы для конкретного пути, каждый ресурс с указанием его срока действия
        /// </summary>
        IEnumerable<IResourceWithDateInterval> Resources { get; }

        /// <summary>
        /// Путь в дереве нормативных узлов, к которым относятся счётчики и ресурсы
        /// </summary>
        IEnumerable<T> Path { get; }
    }
    
}
