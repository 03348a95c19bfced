/*
 * Code-behind for the report data tab, linking WPF and DevExpress grid events to
 * ReportDataTabViewModel. When the DataContext changes, the control gives the new view model its
 * ribbon category and a selection callback, then detaches both from the old one. Double-clicks on
 * the grids call the view model's edit commands, and focus and tab changes update its page and
 * focus flags. A guard keeps at least one child-type node checked.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
  /// <summary>
  /// Interaction logic for ReportDataTabControl.xaml
  /// </summary>
  public partial class ReportDataTabControl : UserControl
  {
    /// <summary>
    /// Set while the check handler re-checks a node itself, so the check-state event that this
    /// assignment raises again is ignored.
    /// </summary>
    private bool _isChecking;

    public ReportDataTabControl()
    {
      InitializeComponent();
      DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (e.NewValue is ReportDataTabViewModel newValue)
      {
        // The ribbon category is declared in this control's resources, and its DataContext is set
        // to the control so its bindings can reach the control's members.
        var ribbonPageCategory = (DevExpress.Xpf.Ribbon.RibbonPageCategory) Resources["RibbonPageCategory"];
        ribbonPageCategory.DataContext = this;
        newValue.RibbonPageCategory = ribbonPageCategory;
        // The view model calls this after a selection change to move the common properties grid to
        // its next cell.
        newValue.OnSelectionChanged = () => CommonPropertiesGridControl.View.MoveNextCell();
      }

      // Runs after the new view model is set up; clearing the old one drops its references to this
      // control's ribbon category and grid.
      if (e.OldValue is ReportDataTabViewModel oldValue)
      {
        oldValue.RibbonPageCategory = null;
        oldValue.OnSelectionChanged = null;
      }
    }

    public ReportDataTabViewModel ViewModel
    {
      get { return (ReportDataTabViewModel) DataContext; }
    }

    private void ChildTypesGridView_OnNodeCheckStateChanged(object sender, TreeListNodeEventArgs e)
    {
      if (_isChecking)
      {
        return;
      }

      // Nothing happens while another child type is still selected; only unchecking the last one
      // leads to the node being checked again.
      if (ViewModel.ChildTypesMap.Values.Any(t => t.IsSelected))
      {
        return;
      }

      try
      {
        _isChecking = true;
        // This assignment raises the check-state event again, and the flag makes that nested call
        // return at once; finally clears the flag even if the assignment throws.
        e.Node.IsChecked = true;
      }
      finally
      {
        _isChecking = false;
      }
    }

    private void SortGrid_OnShowGridMenu(object sender, GridMenuEventArgs e)
    {
    }

    private void SortGridControl_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      var column = SortGridControl.View.GetColumnByMouseEventArgs(e);
      // The OrderImage column is left out because a single click there flips the sort direction in
      // the mouse-up handler.
      if ((column != null) && (column.FieldName != "OrderImage"))
      {
        ViewModel.EditCurrentSort();
      }
    }

    private void SortGridControl_OnMouseUp(object sender, MouseButtonEventArgs e)
    {
      var column = SortGridControl.View.GetColumnByMouseEventArgs(e);
      var rowHandle = SortGridControl.View.GetRowHandleByMouseEventArgs(e);
      var row = SortGridControl.GetRow(rowHandle) as ReportSortViewModel;
      if ((column != null) && (column.FieldName == "OrderImage") && (row != null))
      {
        // Negation flips the direction, e.g. an Order of 1 becomes -1 and back again on the next
        // click.
        row.Order = -row.Order;
      }
    }

    private void LayoutGroup_OnSelectedTabChildChanged(object sender, DevExpress.Xpf.Core.ValueChangedEventArgs<FrameworkElement> e)
    {
      // Each flag is compared with the newly selected tab, so at most one page flag is true and
      // all are false for an unlisted tab.
      ViewModel.IsDefaultValuePageActive =  Equals(e.NewValue, DefaultValueTabPage);
      ViewModel.IsFormulaPageActive =  Equals(e.NewValue, FormulaTabPage);
      ViewModel.IsRestrictionsPageActive =  Equals(e.NewValue, RestrictionsTabPage);
      ViewModel.IsPropertiesPageActive =  Equals(e.NewValue, PropertiesTabPage);
      ViewModel.IsHierarchyPageActive =  Equals(e.NewValue, HierarchyTabPage);
      ViewModel.IsSortPageActive =  Equals(e.NewValue, SortTabPage);
      ViewModel.IsCatalogsPageActive = Equals(e.NewValue, CatalogsTabPage);
      ViewModel.IsRecursionPathsPageActive = Equals(e.NewValue, RecursionTabPage);
      // The properties grids are not shown on other pages, so both focus flags are cleared here.
      if (!ViewModel.IsPropertiesPageActive)
      {
        ViewModel.IsCommonPropertiesGridFocused = false;
        ViewModel.IsExpressionPropertiesGridFocused = false;
      }
    }

    private void CommonPropertiesGridControl_OnGotFocus(object sender, RoutedEventArgs e)
    {
      ViewModel.IsCommonPropertiesGridFocused = true;
    }

    private void CommonPropertiesGridControl_OnLostFocus(object sender, RoutedEventArgs e)
    {
      ViewModel.IsCommonPropertiesGridFocused = false;
    }

    private void CommonPropertiesGridControl_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      ViewModel.EditCurrentCommonProperty();
    }

    private void ExpressionPropertiesGridControl_OnGotFocus(object sender, RoutedEventArgs e)
    {
      ViewModel.IsExpressionPropertiesGridFocused = true;
    }

    private void ExpressionPropertiesGridControl_OnLostFocus(object sender, RoutedEventArgs e)
    {
      ViewModel.IsExpressionPropertiesGridFocused = false;
    }

    private void ExpressionPropertiesGridControl_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      ViewModel.EditCurrentExpressionProperty();
    }

    private void CatalogsGridControl_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      ViewModel.EditCurrentCatalog();
    }

    private void RecursionPathsGridControl_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      ViewModel.EditCurrentRecursionPath();
    }

    /// <summary>
    /// Uses the value computed by conditional formatting as the row appearance and marks the event
    /// handled.
    /// </summary>
    private void TableView_OnCustomRowAppearance(object sender, CustomRowAppearanceEventArgs e)
    {
      ((CustomAppearanceEventArgs)e).Result = ((CustomAppearanceEventArgs)e).ConditionalValue;
      ((CustomAppearanceEventArgs)e).Handled = true;
    }
  }
}
