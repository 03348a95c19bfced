// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ValueChangedEventArgs<T>. It draws nothing of its own;
// only the members that the parts call are here.

using System;

namespace DevExpress.Xpf.Core
{
    /// <summary>Tells the old and the new value of something that changed.</summary>
    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }
}
