/*
 * Caches entities by unique identifier, with lookup, get-or-create through a creator delegate,
 * clearing and pruning.
 */
using System;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.Cache
{
    public interface IEntityCache : IDisposable
    {
        void Clear();
        void Add(IEntity entity);
        IEntity GetOrCreate(IUniqueIdentifier uid, Func<IEntity> creator);
        IEntity GetEntity(IUniqueIdentifier uid);
        void RemoveUnusedFromCache();
        /// <summary>
        /// The new modifier hides the inherited IDisposable.Dispose in this interface.
        /// </summary>
        new void Dispose();
    }
}
