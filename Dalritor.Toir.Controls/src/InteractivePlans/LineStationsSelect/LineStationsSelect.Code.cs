/*
 * Code-behind for a wizard page that shows two line-station grids, with double-click shortcuts
 * that move the selection between them through view-model commands. Both handlers read the view
 * model through ViewModel, so DataContext must already hold a LineStationsSelect2ViewModel when
 * they fire.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalritor.Toir.Controls.WizardHelper;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;

namespace Dalritor.Toir.Controls.InteractivePlans.LineStationsSelect
{
  /// <summary>
  /// LineStationsSelect2Form.xaml 的交互逻辑
  /// </summary>
  public partial class LineStationsSelect2Form : WizardPageForm
  {
    /// <summary>
    /// 构造函数
    /// </summary>
    public LineStationsSelect2Form(bool isFirstPage, bool isLastPage)
      : base(isFirstPage, isLastPage)
    {
      InitializeComponent();
    }


    /// <summary>
    /// A DataContext of another type makes this cast throw; a null DataContext returns null, and
    /// the handlers then fail on the command lookup.
    /// </summary>
    internal LineStationsSelect2ViewModel ViewModel
    {
      get
      {
        return (LineStationsSelect2ViewModel)this.DataContext;
      }
    }


    private void GrdExcludedLineStations_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      ICommand cmd = ViewModel.MoveRightCommand;
      // Checking CanExecute first keeps a double-click from running the move when the command
      // reports nothing to move.
      if (cmd.CanExecute(null)) 
        cmd.Execute(null);

      // Set even when the command did not run, so the double-click stops bubbling further.
      e.Handled = true;
    }


    private void GrdIncludedLineStations_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      ICommand cmd = ViewModel.MoveLeftCommand;
      if (cmd.CanExecute(null))
        cmd.Execute(null);

      e.Handled = true;
    }
  }
}
