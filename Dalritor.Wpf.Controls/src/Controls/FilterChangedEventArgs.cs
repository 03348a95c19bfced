namespace Dalritor.Wpf.Controls.Controls
{
    using System;

    /// <summary>
    /// Аргументы изменения строки фильтра.
    /// </summary>
    public class FilterChangedEventArgs : EventArgs
    {
       /// <summary>
       /// The filter string is stored unchanged, including null.
       /// </summary>
       public FilterChangedEventArgs(string filterMessage)
        {
            FilterMessage = filterMessage;
        }

        /// <summary>
        /// Строка фильтра.
        /// </summary>
        public string FilterMessage { get; private set; }
    }
}
