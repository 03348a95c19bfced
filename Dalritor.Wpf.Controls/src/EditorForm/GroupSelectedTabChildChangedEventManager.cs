/*
 * Relays the SelectedTabChildChanged event of DevExpress LayoutGroup instances to listeners
 * through WPF's weak event pattern, so a group does not keep its listeners alive. AddListener and
 * RemoveListener go through one shared manager, and WPF calls StartListening for a group's first
 * listener and StopListening once its listeners are gone.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;

namespace Dalritor.Wpf.Controls.EditorForm
{
    public class GroupSelectedTabChildChangedEventManager : System.Windows.WeakEventManager
    {
        private GroupSelectedTabChildChangedEventManager()
        {
        }

        /// <summary>
        /// The manager is created on first access and registered with WeakEventManager, so later
        /// calls reuse the same instance.
        /// </summary>
        private static GroupSelectedTabChildChangedEventManager CurrentManager
        {
            get
            {
                var managerType = typeof(GroupSelectedTabChildChangedEventManager);
                GroupSelectedTabChildChangedEventManager manager =
                    (GroupSelectedTabChildChangedEventManager)GetCurrentManager(managerType);

                if (manager == null)
                {
                    manager = new GroupSelectedTabChildChangedEventManager();
                    SetCurrentManager(managerType, manager);
                }

                return manager;
            }
        }


        public static void AddListener(LayoutGroup source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(LayoutGroup source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(object source)
        {
            ((LayoutGroup)source).SelectedTabChildChanged += GroupSelectedTabChildChangedEventManager_SelectedTabChildChanged;
        }

        /// <summary>
        /// The original ValueChangedEventArgs are delivered unchanged, so a listener can cast its
        /// EventArgs back to read the old and new selected tab child.
        /// </summary>
        private void GroupSelectedTabChildChangedEventManager_SelectedTabChildChanged(object sender,
            ValueChangedEventArgs<FrameworkElement> e)
        {
            DeliverEvent(sender, e);
        }

        protected override void StopListening(object source)
        {
            ((LayoutGroup)source).SelectedTabChildChanged -= GroupSelectedTabChildChangedEventManager_SelectedTabChildChanged;
        }
    }
}
