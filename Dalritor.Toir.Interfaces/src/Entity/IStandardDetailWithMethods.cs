using System.Collections.Generic;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Standard detail that can resolve inherited counters and resources.
    /// </summary>
    public interface IStandardDetailWithMethods: IStandardDetail
    {

        /// <summary>
        /// Получить ресурсы (отсортированные ресурса по условиям наследования)
        /// </summary>
        /// <param name="filterByDetailCounters">true - только счётчики, по которым есть показания у узла</param>
        /// <returns></returns>
        IEnumerable<IResourcesForInheritancePath<IStandardDetail>> GetResourcesInherited(bool filterByDetailCounters);

        /// <summary>
        /// Получает все ресурсы узла и подчинённых и родительских узлов с учётом условий наследования
        /// </summary>
        IEnumerable<IResourceWithMethods> GetResourcesForDetail();

        /// <summary>
        /// Получить счётчики (отсортированные по условиям наследования)
        /// </summary>
        IEnumerable<ICounter> GetCounters(bool includeParentCounters = false);

        /// <summary>
        /// Используется при формировании докуметов (например бортового журнала)
        /// </summary>
        IEnumerable<IStandardDetailWithPlacement> GetAllSubDetails();
    }
}
