/*
 * Collects entities to process, keyed by unique id so that each id appears only once, and hands
 * them out one at a time through DequeueEntity until the queue is empty. The queue methods do not
 * touch RefreshSaveCalculatedPropertiesEntities.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
    public class UpdatePacket
    {
        private readonly Dictionary<IUniqueIdentifier, IEntity> _queue =
            new Dictionary<IUniqueIdentifier, IEntity>();

        public int Count => _queue.Count;

        public List<IEntity> RefreshSaveCalculatedPropertiesEntities { get; } = new List<IEntity>();

        public void EnqueueEntity(IEntity entity)
        {
            // Adding a second entity with the same id throws ArgumentException from
            // Dictionary.Add.
            _queue.Add(entity.GetUIDOrPredefinedUID(), entity);
        }

        public bool ContainsEntity(IUniqueIdentifier entityUID)
        {
            return _queue.ContainsKey(entityUID);
        }

        internal IEnumerable<IEntity> GetEntities()
        {
            // Returns a snapshot list, so the queue can change while callers iterate over it.
            return _queue.Values.ToList();
        }

        public IEntity DequeueEntity()
        {
            IEntity entity = null;
            if (_queue.Count > 0)
            {
                // Takes whichever pair the dictionary enumerates first, and Dictionary does not
                // tie that order to insertion order. Returns null when the queue is empty.
                KeyValuePair<IUniqueIdentifier, IEntity> nextPair = _queue.First();
                entity = nextPair.Value;

                _queue.Remove(nextPair.Key);
            }

            return entity;
        }
    }
}
