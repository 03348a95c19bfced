/*
 * Relays the DalritorActiveControlChanged event of an IUIApplicationService to listeners through
 * WPF's weak event pattern, so the service holds its subscribers only weakly. Callers use the
 * static AddListener and RemoveListener, and WPF calls StartListening when a source gets its first
 * listener. Each raise of the service event becomes a DeliverEvent to the live listeners of that
 * source.
 */
using System;
using System.Windows;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.EditorForm
{
    public class DalritorActiveControlChangedEventManager : System.Windows.WeakEventManager
    {
        private DalritorActiveControlChangedEventManager()
        {
        }

        /// <summary>
        /// The manager is created on first access and registered with WeakEventManager, so every
        /// later call for this type reuses the same instance.
        /// </summary>
        private static DalritorActiveControlChangedEventManager CurrentManager
        {
            get
            {
                var managerType = typeof(DalritorActiveControlChangedEventManager);
                DalritorActiveControlChangedEventManager manager =
                    (DalritorActiveControlChangedEventManager)GetCurrentManager(managerType);

                if (manager == null)
                {
                    manager = new DalritorActiveControlChangedEventManager();
                    SetCurrentManager(managerType, manager);
                }

                return manager;
            }
        }


        public static void AddListener(IUIApplicationService source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(IUIApplicationService source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(object source)
        {
            ((IUIApplicationService)source).DalritorActiveControlChanged += OnDalritorActiveControlChanged;
        }

        /// <summary>
        /// The service event carries only its source, so listeners get a new empty EventArgs and
        /// have to ask the service which control is now active.
        /// </summary>
        private void OnDalritorActiveControlChanged(IUIApplicationService source)
        {
            DeliverEvent(source, new EventArgs());
        }

        protected override void StopListening(object source)
        {
            ((IUIApplicationService)source).DalritorActiveControlChanged -= OnDalritorActiveControlChanged;
        }
    }
}
