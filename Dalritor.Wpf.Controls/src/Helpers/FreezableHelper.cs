/*
 * Freezes a Freezable when it allows freezing and returns the same instance.
 */
using System.Windows;

namespace Dalritor.Wpf.Controls.Helpers
{
	public static class FreezableHelper
	{
		public static T GetFreezed<T>(this T obj) where T : Freezable
		{
			if (obj.CanFreeze)
				obj.Freeze();
			return obj;
		}
	}
}
