using DevExpress.Xpf.Grid;
using System;
using System.Windows;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// Relays the grid's CustomColumnSort to listeners through weak references, so a subscribed
    /// view does not stay alive just because the grid does.
    /// </summary>
    public class CustomColumnSortEventManager : WeakEventManager
    {
        private CustomColumnSortEventManager()
        {
        }

        /// <summary>
        /// One manager per type for the dispatcher; GetCurrentManager and SetCurrentManager keep it
        /// in WPF's per-thread manager table.
        /// </summary>
        private static CustomColumnSortEventManager CurrentManager
        {
            get
            {
                System.Type managerType = typeof(CustomColumnSortEventManager);
                CustomColumnSortEventManager manager = (CustomColumnSortEventManager)GetCurrentManager(managerType);
                // at first use, create and register a new manager
                if (manager == null)
                {
                    manager = new CustomColumnSortEventManager();
                    SetCurrentManager(managerType, manager);
                }

                return manager;
            }
        }

        /// <summary>
        /// Add a handler for the given source's event.
        /// </summary>
        public static void AddListener(GridControl source, IWeakEventListener listener)
        {
            // StartListening runs only when the first listener for this grid is added, so the grid
            // gets one strong handler however many views listen.
            CurrentManager.ProtectedAddListener(source, listener);
        }

        /// <summary>
        /// Remove a handler for the given source's event.
        /// </summary>
        public static void RemoveListener(GridControl source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        #region WeakEventManager

        /// <summary>
        /// Start listening to the given source.
        /// </summary>
        protected override void StartListening(object source)
        {
            ((GridControl)source).CustomColumnSort += OnCustomColumnSort;
        }

        /// <summary>
        /// The grid holds this manager, not the views; DeliverEvent passes the event to each
        /// listener still alive.
        /// </summary>
        void OnCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            DeliverEvent(sender, e);
        }

        /// <summary>
        /// Stop listening to the given source.
        /// </summary>
        protected override void StopListening(object source)
        {
            ((GridControl)source).CustomColumnSort -= OnCustomColumnSort;
        }

        #endregion
    }
}
