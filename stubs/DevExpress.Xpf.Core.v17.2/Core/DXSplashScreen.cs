// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.DXSplashScreen. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// Shows one splash screen window at a time. The window is created and shown on the calling thread
    /// (the original runs it on a thread of its own).
    /// </summary>
    public static class DXSplashScreen
    {
        private static Window _window;

        public static bool IsActive
        {
            get { return _window != null; }
        }

        public static void Show<T>() where T : Window, ISplashScreen, new()
        {
            if (_window != null)
            {
                throw new InvalidOperationException("The splash screen is already shown.");
            }

            var window = new T();
            _window = window;
            window.Show();
        }

        public static void CallSplashScreenMethod<T>(Action<T> action) where T : Window, ISplashScreen
        {
            var window = _window as T;

            if (window == null)
            {
                return;
            }

            window.Dispatcher.Invoke(action, window);
        }

        public static void Close()
        {
            var window = _window;
            _window = null;

            if (window == null)
            {
                return;
            }

            window.Dispatcher.Invoke(new Action(() => ((ISplashScreen)window).CloseSplashScreen()));
        }
    }
}
