using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public class Unsubscriber<T> : IDisposable
    {
        private readonly List<IObserver<T>> _observers;
        private readonly IObserver<T> _observer;
        public Unsubscriber(List<IObserver<T>> observers, IObserver<T> observer)
        {
            _observers = observers;
            _observer = observer;
        }

        public void Dispose()
        {
            // This removes the observer from the list shared with its collection. Disposing twice
            // or with a null observer does nothing.
            if (_observer != null && _observers.Contains(_observer))
                _observers.Remove(_observer);
        }
    }
}
