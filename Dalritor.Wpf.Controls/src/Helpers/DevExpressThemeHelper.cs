/*
 * Applies a named DevExpress theme to the whole application, falling back to the default theme
 * when the name is empty or unknown.
 */
using System.Linq;

using DevExpress.Xpf.Core;

namespace Dalritor.Wpf.Controls.Helpers
{
	public class DevExpressThemeHelper
	{
		#region Public properties
		public static Theme DefaultTheme => Theme.DXStyle;
		#endregion

		#region Public methods
		public static void SetTheme(string themeName)
		{
			var theme = string.IsNullOrEmpty(themeName) || Theme.Themes.All(it => it.Name != themeName) ? DefaultTheme.Name : themeName;
			ApplicationThemeHelper.ApplicationThemeName = theme;
		}
		#endregion
	}
}
