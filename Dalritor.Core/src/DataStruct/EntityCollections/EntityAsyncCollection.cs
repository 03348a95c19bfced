/*
 * Gathers EntityResult items as a loader adds them and pushes snapshots of everything loaded so
 * far to subscribed observers in batches that double in size. AddEntityResult decides when a batch
 * is due and calls TrackEntitiesLoading. NotifyOnError and EndEntitiesLoading end the stream for
 * observers. GetLoadedEntities lets a reader pull the current list and starts the Task if it has
 * not started yet. Every public member locks _forLock, and Subscribe passes that same lock to each
 * Unsubscriber, so removing an observer is serialised with notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalritor.Core.DataStruct.ModelEntityManager;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public class EntityAsyncCollection : IEntityAsyncCollection<Dalritor.Core.DataStruct.ModelEntityManager.EntityResult>, IObservable<IEnumerable<EntityResult>>
    {
        private readonly List<IObserver<IEnumerable<EntityResult>>> _observers;
        private readonly List<EntityResult> _loadedEntities;
        private readonly object _forLock = new object();
        /// <summary>
        /// Base batch size; the first notification fires after this many items and each later batch
        /// threshold doubles it.
        /// </summary>
        private int _pageSize = 50;
        /// <summary>
        /// Cap on a batch: once the doubled threshold exceeds this, a notification fires every
        /// 50000 new items instead.
        /// </summary>
        private int _maxSize = 50000;
        /// <summary>
        /// Number of notifications sent so far through AddEntityResult; it is the exponent of the
        /// doubling threshold.
        /// </summary>
        private int _currentPortion;
        public EntityAsyncCollection()
        {
            _observers = new List<IObserver<IEnumerable<EntityResult>>>();
            _loadedEntities = new List<EntityResult>();
        }

        public IDisposable Subscribe(IObserver<IEnumerable<EntityResult>> observer)
        {
            lock (_forLock)
            {
                // An observer already in the list is not added twice, but the caller still
                // receives a new Unsubscriber for it.
                if (!_observers.Contains(observer))
                    _observers.Add(observer);
            }
            return new Unsubscriber<IEnumerable<EntityResult>>(_observers, observer, _forLock);
        }

        /// <summary>
        /// Runs under _forLock because AddEntityResult holds it. Iterating a copy of the list keeps
        /// the loop valid if the list changes during a callback. Each observer gets its own new
        /// List holding every loaded item, not just the latest batch. A null argument is reported
        /// as a bare Exception.
        /// </summary>
        private void TrackEntitiesLoading(IEnumerable<EntityResult> entities)
        {
            foreach (var observer in _observers.ToArray())
            {
                if (entities == null)
                    observer.OnError(new Exception());
                else
                    observer.OnNext(new List<EntityResult>(entities));
            }
        }
        public void NotifyOnError(Exception e)
        {
            lock (_forLock)
            {
                foreach (var observer in _observers)
                {
                    observer.OnError(e);
                }
            }
        }

        public void EndEntitiesLoading()
        {
            lock (_forLock)
            {
                foreach (var observer in _observers)
                    observer.OnCompleted();
            }
        }

        public void AddEntityResult(EntityResult entityResult)
        {
            lock (_forLock)
            {
                _loadedEntities.Add(entityResult);
                // Counts only the items added since the last notification or since the last
                // GetLoadedEntities call.
                var portionSize = _loadedEntities.Count - _lastInformationCount;
                // For example, the first notification fires at 50 items (2^0 * 50) and the next
                // after 100 more, at 150. The next fires after 200 more, at 350. GetLoadedEntities
                // resets the count but not the exponent.
                if (portionSize >= _maxSize || portionSize >= Math.Pow(2, _currentPortion) * _pageSize)
                {
                    TrackEntitiesLoading(_loadedEntities);
                    _lastInformationCount = _loadedEntities.Count;
                    _currentPortion++;
                }
            }
        }

        public IEnumerable<EntityResult> GetLoadedEntities()
        {
            lock (_forLock)
            {
                // The first read starts a Task that was created but not started. The getter throws
                // if Task was never assigned.
                if (Task.Status == TaskStatus.Created)
                    Task.Start();
                // Items the reader has just received count as already reported, so the next batch
                // threshold starts from here.
                _lastInformationCount = _loadedEntities.Count;
                return new List<EntityResult>(_loadedEntities);
            }
        }

        private int _lastInformationCount;
        public System.Threading.Tasks.Task Task { get; set; }
    }
}
