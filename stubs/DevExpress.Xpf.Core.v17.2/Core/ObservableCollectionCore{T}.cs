// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ObservableCollectionCore<T>. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// An observable collection whose change notifications can be held back: between BeginUpdate and the
    /// last EndUpdate no event is raised, then one Reset tells of all the changes made meanwhile.
    /// </summary>
    public class ObservableCollectionCore<T> : ObservableCollection<T>
    {
        private int _updateCount;
        private bool _changedWhileLocked;

        public ObservableCollectionCore()
        {
        }

        public ObservableCollectionCore(IEnumerable<T> collection) : base(collection)
        {
        }

        public void BeginUpdate()
        {
            _updateCount++;
        }

        /// <summary>Adds the items, telling of it once.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            BeginUpdate();

            try
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>Replaces the items with the given ones, telling of it once.</summary>
        public void Assign(IList<T> items)
        {
            BeginUpdate();

            try
            {
                Clear();

                foreach (var item in items)
                {
                    Add(item);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        public void EndUpdate()
        {
            if (_updateCount == 0)
            {
                return;
            }

            _updateCount--;

            if (_updateCount == 0 && _changedWhileLocked)
            {
                _changedWhileLocked = false;
                base.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                base.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_updateCount > 0)
            {
                _changedWhileLocked = true;
                return;
            }

            base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_updateCount > 0)
            {
                return;
            }

            base.OnPropertyChanged(e);
        }
    }
}
