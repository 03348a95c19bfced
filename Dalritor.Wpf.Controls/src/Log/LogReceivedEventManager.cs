using System.Windows;

using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Wpf.Controls.Log
{
	/// <summary>
	/// Диспетчерская служба событий.
	/// </summary>
	/// ////////////////////////////////
	/// <remarks>
	///   Чтобы пользоваться слабыми событиями необходимо
	/// 1) В компоненте, предоставляющем события (источнике событий) Создать метод <b>OnXxxEvent</b>Event.
	///    Он добавляется в список событий через вызов <see cref="WeakEventManager.DeliverEvent"/>.
	/// 2) Виджет, который обрабатывает события должен быть наследован от <see cref="System.Windows.IWeakEventListener"/>.
	/// 3) Подписка на события осуществляется вызовом <see cref="LogReceivedEventManager.AddListener"/>, отписка - <see cref="LogReceivedEventManager.RemoveListener"/>.
	/// В самом виджете событие необходимо обработать в <b>ReceiveWeakEvent</b>
	/// </remarks>
	public class LogReceivedEventManager : WeakEventManager
	{
		#region Private properties
		/// <summary>
		/// WPF keeps one manager per thread. It is created on first use and registered, so later
		/// AddListener and RemoveListener calls on that thread reuse it.
		/// </summary>
		private static LogReceivedEventManager CurrentManager
		{
			get
			{
				var managerType = typeof(LogReceivedEventManager);
				var manager = (LogReceivedEventManager)GetCurrentManager(managerType);
				if (manager == null)
				{
					manager = new LogReceivedEventManager();
					SetCurrentManager(managerType, manager);
				}
				return manager;
			}
		}
		#endregion
		#region Construtors - Destructors
		/// <summary>
		/// Private so that the only instance comes from CurrentManager.
		/// </summary>
		private LogReceivedEventManager()
		{
			return;
		}
		#endregion
		#region Public methods
		public static void AddListener(ILogSource source, IWeakEventListener listener)
		{
			CurrentManager.ProtectedAddListener(source, listener);
		}

		public static void RemoveListener(ILogSource source, IWeakEventListener listener)
		{
			CurrentManager.ProtectedRemoveListener(source, listener);
		}
		#endregion
		#region Protected methods
		/// <summary>
		/// WPF calls this when the first listener for a source is added. The source must implement
		/// ILogSource, or the cast throws.
		/// </summary>
		protected override void StartListening(object source)
		{
			((ILogSource)source).LogReceived += OnLogReceived;
		}

		/// <summary>
		/// Called when the last listener for the source is removed or collected. It must detach the
		/// same handler that StartListening attached.
		/// </summary>
		protected override void StopListening(object source)
		{
			((ILogSource)source).LogReceived -= OnLogReceived;
		}
		#endregion

		/// <summary>
		/// The source holds a strong reference only to this manager. Listeners are reached weakly
		/// through ReceiveWeakEvent.
		/// </summary>
		private void OnLogReceived(object sender, LogEventArgs e)
		{
			DeliverEvent(sender, e); // вызвает OnXxxEvent у подписанного графического представления
		}
	}
}
