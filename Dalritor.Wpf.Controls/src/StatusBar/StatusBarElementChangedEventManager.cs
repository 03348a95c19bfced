/*
 * Routes each expander's StatusBarElementChanged event to IWeakEventListener objects, so the
 * expander holds no strong reference to them. One manager instance is created lazily and stored
 * through SetCurrentManager. AddListener and RemoveListener go through that instance, while WPF
 * calls StartListening and StopListening to attach or detach the single handler on each source.
 */
using System.Windows;

namespace Dalritor.Wpf.Controls.StatusBar
{
	public class StatusBarElementChangedEventManager : WeakEventManager
	{
		private static StatusBarElementChangedEventManager CurrentManager
		{
			get
			{
				var managerType = typeof(StatusBarElementChangedEventManager);
				// The private constructor means this getter is the only way to obtain the
				// instance.
				var manager = (StatusBarElementChangedEventManager)GetCurrentManager(managerType);
				if (manager == null)
				{
					manager = new StatusBarElementChangedEventManager();
					SetCurrentManager(managerType, manager);
				}
				return manager;
			}
		}

		private StatusBarElementChangedEventManager() { }

		public static void AddListener(IStatusBarExpander source, IWeakEventListener listener)
		{
			CurrentManager.ProtectedAddListener(source, listener);
		}

		public static void RemoveListener(IStatusBarExpander source, IWeakEventListener listener)
		{
			CurrentManager.ProtectedRemoveListener(source, listener);
		}

		protected override void StartListening(object source)
		{
			((IStatusBarExpander)source).StatusBarElementChanged += OnUnreadListChanged;
		}

		private void OnUnreadListChanged(object sender, Dalritor.Core.Common.DataEventArgs<StatusBarExpanderContext> dataEventArgs)
		{
			// Passes the event to every listener registered for this sender, which reach
			// ReceiveWeakEvent with this manager's type.
			DeliverEvent(sender, dataEventArgs);
		}

		protected override void StopListening(object source)
		{
			((IStatusBarExpander)source).StatusBarElementChanged -= OnUnreadListChanged;
		}
	}
}
