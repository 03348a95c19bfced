using System.Windows.Controls;

namespace Dalritor.Wpf.Controls.ExpressionToPropertyMap
{
	/// <summary>
	/// Table of the formulas of an ExpressionToPropertyMapViewModel, shown in a dialog.
	/// </summary>
	public partial class ExpressionToPropertyMapControl : UserControl
	{
		public ExpressionToPropertyMapControl()
		{
			InitializeComponent();
		}
	}
}
