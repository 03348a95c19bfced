using System;

namespace Dalritor.Core.Helpers
{
    public static class DisposableHelper
    {
        /// <summary>
        /// An IDisposable that runs the action once, on the first Dispose; with no action it does
        /// nothing.
        /// </summary>
        public static IDisposable CreateDisposable(Action onDispose = null)
        {
            return new ActionDisposable(onDispose);
        }

        private sealed class ActionDisposable : IDisposable
        {
            private Action _onDispose;

            public ActionDisposable(Action onDispose)
            {
                _onDispose = onDispose;
            }

            public void Dispose()
            {
                var action = _onDispose;
                _onDispose = null;
                action?.Invoke();
            }
        }
    }
}
