// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.Native.LinqExtensions. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm.Native
{
    /// <summary>Helpers for sequences.</summary>
    public static class LinqExtensions
    {
        /// <summary>Runs the action on every item of the sequence, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
