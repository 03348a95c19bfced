/*
 * Attached properties that place a placeholder template over a DevExpress GridControl's row area
 * and show it only while HasVisibleRows and HasAnyAttemptLoad are both false. Setting
 * EmptyGridTemplate on a grid attaches its event handlers. When the grid is loaded, the template
 * is inserted as a ContentPresenter whose visibility is bound to those two flags through an OR
 * converter. DataContext changes set HasVisibleRows. ItemsSource and VisibleRowCount changes
 * update it only when the view model is a BaseEntitiesGridViewModel with LoadManually set. Nothing
 * in this class sets HasAnyAttemptLoad; it changes only through SetHasAnyAttemptLoad or a binding.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// Helper класс для добавления шаблона LabelControl в случае когда грида имеет не имеет строк
    /// См документацию в шаблоне EmptyGridTemplate в EntityDataGrid
    /// </summary>
    public class EmptyGridHelper
    {
        /// <summary>
        /// True hides the placeholder. On manual-load grids it follows whether any row is visible;
        /// otherwise the data context fixes its value.
        /// </summary>
        public static readonly DependencyProperty HasVisibleRowsProperty =
            DependencyProperty.RegisterAttached("HasVisibleRows",
            typeof(bool),
            typeof(EmptyGridHelper),
            new PropertyMetadata(false));

        /// <summary>
        /// Second input of the visibility OR: while it is true, the placeholder stays hidden even
        /// when HasVisibleRows is false.
        /// </summary>
        public static readonly DependencyProperty HasAnyAttemptLoadProperty =
            DependencyProperty.RegisterAttached("HasAnyAttemptLoad",
            typeof(bool),
            typeof(EmptyGridHelper),
            new PropertyMetadata(false));

        /// <summary>
        /// Setting a non-null template is the only step that attaches the grid handlers and creates
        /// the placeholder; without it, the other two properties affect nothing here.
        /// </summary>
        public static readonly DependencyProperty EmptyGridTemplateProperty =
            DependencyProperty.RegisterAttached("EmptyGridTemplate",
            typeof(DataTemplate),
            typeof(EmptyGridHelper),
            new UIPropertyMetadata(null, EmptyGridTemplateChanged));

        private static void EmptyGridTemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            GridControl grid = sender as GridControl;

            //Предполагается что EmptyGridHelper прицепляется к GridControl
            if (grid == null)
                return;

            var emptyGridTemplate = (DataTemplate) e.NewValue;
            // Clearing the template returns before anything is attached, and handlers attached by
            // an earlier template stay in place.
            if (emptyGridTemplate == null)
                return;

            //обработка событий грида
            grid.AddHandler(DataControlBase.ItemsSourceChangedEvent, new ItemsSourceChangedEventHandler(Grid_ItemsSourceChanged));
            // The presenter is added on Loaded because it searches the grid's built visual tree
            // for rowPresenterGrid.
            grid.AddHandler(FrameworkElement.LoadedEvent,
                            new RoutedEventHandler((o, a) => { AddEmptyGridContentPresenter(grid, emptyGridTemplate); }));
            grid.PropertyChanged += Grid_PropertyChanged;
            grid.DataContextChanged += Grid_DataContextChanged;
        }

        private static void Grid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Manual-load grids start with HasVisibleRows false, so the placeholder shows until
            // rows appear or HasAnyAttemptLoad is set. Any other data context sets true, which
            // keeps the placeholder hidden.
            if (e.NewValue is BaseEntitiesGridViewModel vm)
            {
                ((GridControl) sender).SetValue(HasVisibleRowsProperty, !vm.LoadManually);
            }
            else
            {
                ((GridControl) sender).SetValue(HasVisibleRowsProperty, true);
            }
        }

        private static void AddEmptyGridContentPresenter(GridControl grid, DataTemplate emptyGridTemplate)
        {
            // If the grid's template has no element named rowPresenterGrid, nothing is added and
            // the placeholder never appears.
            System.Windows.Controls.Grid rowPresenterGrid = (System.Windows.Controls.Grid) LayoutHelper.FindElementByName(grid, "rowPresenterGrid");
            if (rowPresenterGrid == null)
                return;

            ContentPresenter presenter = new ContentPresenter();
            // The presenter spans the first four rows of that layout grid and stretches to fill
            // them.
            System.Windows.Controls.Grid.SetRowSpan(presenter, 4);
            presenter.ContentTemplate = emptyGridTemplate;
            presenter.HorizontalAlignment = HorizontalAlignment.Stretch;
            presenter.VerticalAlignment = VerticalAlignment.Stretch;

            var multiBinding = new MultiBinding();
            multiBinding.Bindings.Add(new Binding {Source = grid, Path = new PropertyPath(HasVisibleRowsProperty)});
            multiBinding.Bindings.Add(new Binding {Source = grid, Path = new PropertyPath(HasAnyAttemptLoadProperty)});
            // For example, HasVisibleRows false and HasAnyAttemptLoad false give Visible, and
            // either one true gives Collapsed.
            multiBinding.Converter = new MultyOrValuesConverter();
            multiBinding.Mode = BindingMode.OneWay;

            presenter.SetBinding(UIElement.VisibilityProperty, multiBinding);
            
            // With the GridControl as DataContext, bindings inside the placeholder template, and
            // in the other children of this layout grid, resolve against the grid.
            rowPresenterGrid.DataContext = grid;
            rowPresenterGrid.Children.Add(presenter);
        }

        private static void Grid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            // A null items source on a manual-load grid counts as having no rows. A non-null
            // source is handled by the VisibleRowCount handler.
            if (e.NewItemsSource == null && (sender as GridControl).DataContext is BaseEntitiesGridViewModel && 
                ((sender as GridControl).DataContext as BaseEntitiesGridViewModel).LoadManually)
                ((GridControl)sender).SetValue(HasVisibleRowsProperty, false);
        }

        private static void Grid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only manual-load grids follow the row count: a VisibleRowCount of 0 sets false,
            // which can show the placeholder, and 5 sets true.
            if (e.PropertyName == "VisibleRowCount" && (sender as GridControl).DataContext is BaseEntitiesGridViewModel &&
                ((sender as GridControl).DataContext as BaseEntitiesGridViewModel).LoadManually)
            {
                GridControl grid = (GridControl)sender;
                grid.SetValue(HasVisibleRowsProperty, grid.VisibleRowCount != 0);
            }
        }

        public static bool GetHasVisibleRows(DependencyObject obj)
        {
            return (bool) obj.GetValue(HasVisibleRowsProperty);
        }

        public static void SetHasVisibleRows(DependencyObject obj, bool value)
        {
            obj.SetValue(HasVisibleRowsProperty, value);
        }

        public static bool GetHasAnyAttemptLoad(DependencyObject obj)
        {
            return (bool) obj.GetValue(HasAnyAttemptLoadProperty);
        }

        public static void SetHasAnyAttemptLoad(DependencyObject obj, bool value)
        {
            obj.SetValue(HasAnyAttemptLoadProperty, value);
        }

        public static DataTemplate GetEmptyGridTemplate(DependencyObject obj)
        {
            return (DataTemplate) obj.GetValue(EmptyGridTemplateProperty);
        }

        public static void SetEmptyGridTemplate(DependencyObject obj, DataTemplate value)
        {
            obj.SetValue(EmptyGridTemplateProperty, value);
        }
    }
}
