using System;
using System.Globalization;
using System.Windows.Data;
using DevExpress.Xpf.Editors;

namespace Dalritor.Wpf.Controls.Administration.EditorForm.ValueToStringConverters
{
	/// <summary>
	/// Shows an editor button in the edit box when the design setting is on, and hides it when
	/// it is off.
	/// </summary>
	public class BooleanToEditorPlacementConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is bool isShown && isShown ? EditorPlacement.EditBox : EditorPlacement.None;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is EditorPlacement placement && placement != EditorPlacement.None;
		}
	}
}
