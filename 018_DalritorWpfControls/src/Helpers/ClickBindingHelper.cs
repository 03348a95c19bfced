using System.Windows;
using System.Windows.Input;

namespace Dalritor.Wpf.Controls.Helpers
{
	public static class ClickBindingHelper
	{
		public static readonly DependencyProperty DoubleClickCommandProperty =
			DependencyProperty.RegisterAttached("DoubleClickCommand", typeof(ICommand), typeof(ClickBindingHelper),
				new PropertyMetadata(null, OnDoubleClickCommandChanged));

		public static ICommand GetDoubleClickCommand(DependencyObject obj)
		{
			return (ICommand)obj.GetValue(DoubleClickCommandProperty);
		}
		public static void SetDoubleClickCommand(DependencyObject obj, ICommand value)
		{
			obj.SetValue(DoubleClickCommandProperty, value);
		}

		private static void OnDoubleClickCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is UIElement element)
			{
				// Removes every input binding on the element, including ones set elsewhere, before
				// adding the double-click binding. A null command leaves the element with no
				// bindings.
				element.InputBindings.Clear();
				if (e.NewValue is ICommand command)
					element.InputBindings.Add(new MouseBinding(command, new MouseGesture(MouseAction.LeftDoubleClick)));
			}
		}
	}
}
