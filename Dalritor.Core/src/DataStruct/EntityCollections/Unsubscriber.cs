/*
 * Returned by Subscribe so that disposing it removes one observer from the shared observer list
 * under the same lock the owner uses. If no sync object is given, it locks a new object of its
 * own. Disposing more than once is harmless, because removal happens only while the observer is
 * still in the list.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public class Unsubscriber<T> : IDisposable
    {
        private readonly List<IObserver<T>> _observers;
        private readonly IObserver<T> _observer;
        private readonly object _sync;
        public Unsubscriber(List<IObserver<T>> observers, IObserver<T> observer, object sync = null)
        {
            _observers = observers;
            _observer = observer;
            _sync = sync ?? new object();
        }

        public void Dispose()
        {
            lock (_sync)
            {
                if (_observer != null && _observers.Contains(_observer))
                    _observers.Remove(_observer);
            }
        }
    }
}
