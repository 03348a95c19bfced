/*
 * Relays the Expanded event of DevExpress LayoutGroup instances to listeners through WPF's weak
 * event pattern, so the groups do not keep their listeners alive. AddListener and RemoveListener
 * go through one shared manager, and WPF calls StartListening for a group's first listener and
 * StopListening once its listeners are gone. Each Expanded raise is passed on with its original
 * sender and arguments.
 */
using System;
using DevExpress.Xpf.LayoutControl;

namespace Dalritor.Wpf.Controls.EditorForm
{
    public class GroupExpandedEventManager : System.Windows.WeakEventManager
    {
        private GroupExpandedEventManager()
        {
        }

        /// <summary>
        /// The manager is created on first access and registered with WeakEventManager, so later
        /// calls reuse the same instance.
        /// </summary>
        private static GroupExpandedEventManager CurrentManager
        {
            get
            {
                var managerType = typeof(GroupExpandedEventManager);
                GroupExpandedEventManager manager =
                    (GroupExpandedEventManager)GetCurrentManager(managerType);

                if (manager == null)
                {
                    manager = new GroupExpandedEventManager();
                    SetCurrentManager(managerType, manager);
                }

                return manager;
            }
        }

        
        public static void AddListener(LayoutGroup source, System.Windows.IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(LayoutGroup source, System.Windows.IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(object source)
        {
            ((LayoutGroup)source).Expanded += GroupExpandedEventManager_Expanded;
        }

        private void GroupExpandedEventManager_Expanded(object sender, EventArgs e)
        {
            DeliverEvent(sender, e);
        }

        protected override void StopListening(object source)
        {
            ((LayoutGroup)source).Expanded -= GroupExpandedEventManager_Expanded;
        }
    }
}
