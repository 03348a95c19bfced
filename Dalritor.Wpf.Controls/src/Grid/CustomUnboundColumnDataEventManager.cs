using DevExpress.Xpf.Grid;
using System;
using System.Windows;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// Same weak relay as the sort manager, for CustomUnboundColumnData, so views that compute
    /// unbound column values can be collected while the grid lives on.
    /// </summary>
    public class CustomUnboundColumnDataEventManager : WeakEventManager
    {
        private CustomUnboundColumnDataEventManager()
        {
        }

        /// <summary>
        /// Each manager type has its own slot in WPF's per-thread table, so this one never shares
        /// listeners with the sort manager.
        /// </summary>
        private static CustomUnboundColumnDataEventManager CurrentManager
        {
            get
            {
                System.Type managerType = typeof(CustomUnboundColumnDataEventManager);
                CustomUnboundColumnDataEventManager manager = (CustomUnboundColumnDataEventManager)GetCurrentManager(managerType);
                // at first use, create and register a new manager
                if (manager == null)
                {
                    manager = new CustomUnboundColumnDataEventManager();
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
            ((GridControl)source).CustomUnboundColumnData += OnCustomUnboundColumnData;
        }

        /// <summary>
        /// Listeners that fill in unbound values on these args run during this delivery, so the
        /// value is set before the grid reads it back.
        /// </summary>
        void OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            DeliverEvent(sender, e);
        }

        /// <summary>
        /// Stop listening to the given source.
        /// </summary>
        protected override void StopListening(object source)
        {
            ((GridControl)source).CustomUnboundColumnData -= OnCustomUnboundColumnData;
        }

        #endregion
    }
}
