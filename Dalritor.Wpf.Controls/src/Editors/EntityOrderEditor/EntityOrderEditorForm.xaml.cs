/*
 * Code-behind for the sort-order editor window; the OK handler sets DialogResult to true, closing
 * a modal window and reporting acceptance.
 */
using DevExpress.Xpf.Ribbon;
using System.Windows;

namespace Dalritor.Wpf.Controls.Editors.EntityOrderEditor
{
	/// <summary>
	/// Interaction logic for EntityOrderEditorForm.xaml
	/// </summary>
	public partial class EntityOrderEditorForm : DXRibbonWindow
    {
	    public EntityOrderEditorForm()
	    {
		    InitializeComponent();
	    }

		private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
    }
}
