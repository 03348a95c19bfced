/*
 * Observable of entity sequences that also returns the loaded entities and carries a settable
 * Task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public interface IEntityAsyncCollection<T> : IObservable<IEnumerable<T>>
    {
        IEnumerable<T> GetLoadedEntities();
        Task Task { get; set; }
    }
}
