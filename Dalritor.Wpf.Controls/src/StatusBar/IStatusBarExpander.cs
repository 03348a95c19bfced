using System;
using System.Windows.Input;
using Dalritor.Core.Common;

namespace Dalritor.Wpf.Controls.StatusBar
{
    /// <summary>
    /// A source of status bar entries (and notifications), registered with
    /// <see cref="IStatusBarExpanderProvider"/>.
    /// </summary>
    public interface IStatusBarExpander
    {
        /// <summary>
        /// Raised with the new entry whenever it changes.
        /// </summary>
        event EventHandler<DataEventArgs<StatusBarExpanderContext>> StatusBarElementChanged;

        /// <summary>
        /// The current entry.
        /// </summary>
        StatusBarExpanderContext GetElementInfo();

        /// <summary>
        /// Run with the entry's Tag when the user clicks its notification.
        /// </summary>
        ICommand Command { get; }
    }
}
