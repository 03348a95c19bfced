using System.Collections.ObjectModel;
using System.Windows.Data;

namespace Dalritor.Wpf.Controls.MessageWindow
{
    public class ThreadSafeCollection<T> : ObservableCollection<T>
    {
        private object _threadsafelock = new object();

        public ThreadSafeCollection()
        {
            // Lets WPF bindings read the collection under this lock, so log lines added from
            // non-UI threads under the same lock do not throw on update.
            BindingOperations.EnableCollectionSynchronization(this, _threadsafelock);
        }

        /// <summary>
        /// The lock registered for the bindings; writers take it.
        /// </summary>
        public object SyncLock => _threadsafelock;
    }
}
