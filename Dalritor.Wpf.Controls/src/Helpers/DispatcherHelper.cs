using System;
using System.Windows;


namespace Dalritor.Wpf.Controls.Helpers
{
    /// <summary>
    /// Хелпер для работы с диспетчером графических процессов.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Выполняет указанное действие в главном потоке.
        /// </summary>
        /// <param name="action">Действие.</param>
        /// <remarks>При необходимости инициирует вызов в главном потоке.</remarks>
        public static void BeginInvokeInUiThread(Action action)
        {
            // Requires Application.Current. On the UI thread the action runs synchronously before
            // returning. On any other thread it is queued, and the caller does not wait for it.
            var dispatcher = Application.Current.Dispatcher;
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.BeginInvoke(action);
        }
    }
}
