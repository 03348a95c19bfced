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
				// Removes the double-click binding added for the previous command, leaving bindings
				// set elsewhere in place, before adding the double-click binding. A null command
				// leaves the element with no double-click binding.
				if (e.OldValue is ICommand oldCommand)
				{
					for (int i = element.InputBindings.Count - 1; i >= 0; i--)
					{
						if (element.InputBindings[i] is MouseBinding binding && binding.Command == oldCommand
							&& binding.MouseAction == MouseAction.LeftDoubleClick)
						{
							element.InputBindings.RemoveAt(i);
							break;
						}
					}
				}
				if (e.NewValue is ICommand command)
					element.InputBindings.Add(new MouseBinding(command, new MouseGesture(MouseAction.LeftDoubleClick)));
			}
		}
	}
}
