using System;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Аргументы события с данными
    /// </summary>
    public class DataEventArgs<T> : EventArgs
    {
        public DataEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
