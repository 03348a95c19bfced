using System;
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
    }
}
