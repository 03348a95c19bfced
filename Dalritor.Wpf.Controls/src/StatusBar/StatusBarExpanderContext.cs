using System.Windows.Media;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.StatusBar
{
	/// <summary>
	/// Snapshot of one expander's state. The properties raise no change notifications, so bindings
	/// refresh only when a new context object is assigned.
	/// </summary>
	public class StatusBarExpanderContext : ViewModelBase
	{
		/// <summary>
		///     Краткое описание состояния - будет отображаться в статусной строке
		/// </summary>
		public string SummaryText { get; set; }

		/// <summary>
		///     Текст 1
		/// </summary>
		public string Text1 { get; set; }

		/// <summary>
		///     Текст 2
		/// </summary>
		public string Text2 { get; set; }

		/// <summary>
		///     Текст 3
		/// </summary>
		public string Text3 { get; set; }
		
		/// <summary>
		///     Маленская иконка, индицирующая состояние
		/// </summary>
		public ImageSource ImageSmall { get; set; }
		
		/// <summary>
		///     Большая иконка, индицирующая состояние, отображается во всплывающей подсказке
		/// </summary>
		public ImageSource ImageLarge { get; set; }

		/// <summary>
		///     Показывать ли во всплывающей подсказке кнопку, открывающую все на свете сообщения
		/// </summary>
		public bool ShowNotification { get; set; }

		/// <summary>
		///     Экспандер, репортер статусной строки
		/// </summary>
		public IStatusBarExpander Expander { get; set; }

		/// <summary>
		///     Дополнительные данные
		/// </summary>
		public object Tag { get; set; }
	}
}
