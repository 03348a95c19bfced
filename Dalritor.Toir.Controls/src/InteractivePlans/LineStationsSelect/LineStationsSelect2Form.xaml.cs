/*
 * Adds a double-click toggle that collapses or expands a layout group from its group box header.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalritor.Toir.Controls.WizardHelper;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;

namespace Dalritor.Toir.Controls.InteractivePlans.LineStationsSelect
{
  public partial class LineStationsSelect2Form
  {
  private void Group_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // A double-click arrives with ClickCount 2 or more.
      if (e.Handled || (e.ClickCount < 2)) return;
      // Clicks raised from content inside the group have another Source, so they do not toggle it.
      if (!(e.Source is DevExpress.Xpf.LayoutControl.GroupBox)) return;
      ((LayoutGroup)sender).IsCollapsed = !((LayoutGroup)sender).IsCollapsed;
      e.Handled = true;
    }
  }
}
