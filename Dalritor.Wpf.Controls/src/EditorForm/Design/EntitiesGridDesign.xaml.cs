/*
 * Shows one design-time preview control inside GridContainer: either a custom viewer built from
 * the settings' predefined viewer, or an EntitiesGrid bound to the view model. A change to
 * ListViewSettings rebuilds that child and then reapplies the stored ShowSettings and
 * GridViewStyle values to the new grid. GridViewStyleChanged switches the grid's view between
 * table, card and tree layouts and rebinds the new view. ShowSettingsChanged and
 * GridViewStyleChanged read the first child of GridContainer, so they only have an effect after
 * ListViewSettingsChanged has placed an EntitiesGrid there.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Wpf.Controls.EditorForm.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm.Design
{
    /// <summary>
    /// Interaction logic for EntitiesGridDesign.xaml
    /// </summary>
    public partial class EntitiesGridDesign
    {
        private static void ShowSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as EntitiesGridDesign;
            // The container is empty before any settings arrive, and it holds a custom viewer when
            // a predefined viewer is used. In either case there is no settings panel to toggle,
            // and the value is kept only in the property until a grid is built.
            var wpfGrid = control.GridContainer.Children.Count > 0 ? control.GridContainer.Children[0] as EntitiesGrid : null;
            if(wpfGrid == null)
                return;
            wpfGrid.SettingsPanel.Visibility = (bool)e.NewValue? Visibility.Visible : Visibility.Collapsed;
        }

        private static void GridViewStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as EntitiesGridDesign;
            if (control == null)
                return;

            var listViewSettings = control.GetValue(ListViewSettingsProperty) as ListViewSettings;
            // Without settings, or with a predefined viewer, the hosted control is not a grid with
            // a switchable view, so the style is ignored. ListViewSettingsChanged reapplies it
            // later, after it builds a grid.
            if (listViewSettings == null || listViewSettings.PredefinedViewer != null)
                return;
            var gridViewStyle = (GridViewStyle) e.NewValue;
            var wpfGrid = control.GridContainer.Children[0] as EntitiesGrid;
            if (wpfGrid == null)
                return;
            var dataViewBase = wpfGrid.MainEntitiesGridControl.View;
            // The view is replaced only when its type differs from the requested style, so setting
            // the same style again keeps the current view. A new view carries none of the
            // bindings, so they are set straight after it is assigned. For example, Card while a
            // TableView is shown creates a CardView and binds it.
            switch (gridViewStyle)
            {
                case GridViewStyle.Table:
                    if (!(dataViewBase is TableView))
                    {
                        wpfGrid.MainEntitiesGridControl.View = new TableView();
                        SetStandardGridViewBindings(wpfGrid.MainEntitiesGridControl.View);
                    }
                    break;
                case GridViewStyle.Card:
                    if (!(dataViewBase is CardView))
                    {
                        wpfGrid.MainEntitiesGridControl.View = new CardView();
                        SetStandardGridViewBindings(wpfGrid.MainEntitiesGridControl.View);
                    }
                    break;
                case GridViewStyle.Tree:
                    if (!(dataViewBase is TreeListView))
                    {
                        wpfGrid.MainEntitiesGridControl.View = new TreeListView();
                        SetStandardGridViewBindings(wpfGrid.MainEntitiesGridControl.View);
                    }
                    break;
                default:
                    // Any GridViewStyle value outside these three cases throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void ListViewSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as EntitiesGridDesign;
            if (control == null)
                return;

            // Each settings change discards whatever control was shown before, so only one child
            // ever sits in the container.
            control.GridContainer.Children.Clear();

            var listViewSettings = e.NewValue as ListViewSettings;
            if (listViewSettings?.PredefinedViewer != null)
            {
                var wpfControl = control.CreateWpfControl(listViewSettings.PredefinedViewer);
                // When the provider's view is not a UserControl, nothing is added and the
                // container stays empty.
                if (wpfControl == null)
                    return;
                // NaN sizes combined with Stretch alignment let the custom viewer fill the
                // container instead of keeping a fixed size.
                wpfControl.Height = double.NaN;
                wpfControl.Width = double.NaN;
                wpfControl.SetValue(VerticalAlignmentProperty, VerticalAlignment.Stretch);
                wpfControl.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                control.GridContainer.Children.Add(wpfControl);
                return;
            }
            var wpfGrid = new EntitiesGrid();
            SetStandardGridBindings(wpfGrid.MainEntitiesGridControl);
            SetStandardGridViewBindings(wpfGrid.MainEntitiesGridControl.View);
            // Null settings still produce a grid, with a null current list view.
            wpfGrid.MainEntitiesGridControl.CurrentListView = listViewSettings?.View;
            // The bindings set above name no source, so they resolve against this data context:
            // the view model, or null when DataContext is not an
            // IEntitiesCollectionDesignViewModel.
            wpfGrid.MainEntitiesGridControl.DataContext = control.ViewModel;
            control.GridContainer.Children.Add(wpfGrid);
            // Dependency property callbacks fire only when a value changes. A grid created here
            // would otherwise ignore a ShowSettings value that was set earlier, so it is copied in
            // explicitly.
            wpfGrid.SettingsPanel.Visibility = (bool)control.GetValue(ShowSettingsProperty) ? Visibility.Visible : Visibility.Collapsed;
            var currentGridViewStyle = control.GetValue(GridViewStyleProperty);
            // Calling the handler with the old and new values equal applies the stored style to
            // the fresh grid. By this point ListViewSettings already holds the new settings, so
            // the handler's check passes.
            GridViewStyleChanged(control, new DependencyPropertyChangedEventArgs(GridViewStyleProperty, currentGridViewStyle, currentGridViewStyle));
        }

        /// <summary>
        /// Every binding here names only a path, so it resolves against the view's data context.
        /// The filter and search panel settings are TwoWay, so changes made in the grid flow back
        /// to the view model. Filtering, sorting and grouping permissions flow one way, into the
        /// view. Grouping properties are bound only when the view derives from GridViewBase, the
        /// type that defines them.
        /// </summary>
        private static void SetStandardGridViewBindings(DataViewBase view)
        {
            view.SetBinding(DataViewBase.ShowFilterPanelModeProperty,
                new Binding("ShowFilterPanelMode")
                {
                    Mode = BindingMode.TwoWay
                });
            view.SetBinding(DataViewBase.ShowSearchPanelFindButtonProperty,
                new Binding("ShowSearchPanelFindButton")
                {
                    Mode = BindingMode.TwoWay
                });
            view.SetBinding(DataViewBase.SearchPanelFindModeProperty,
                new Binding("SearchPanelFindMode")
                {
                    Mode = BindingMode.TwoWay
                });
            view.SetBinding(DataViewBase.ShowSearchPanelModeProperty,
                new Binding("ShowSearchPanelMode")
                {
                    Mode = BindingMode.TwoWay
                });
            view.SetBinding(DataViewBase.AllowColumnFilteringProperty,
                new Binding("AllowFilter"));
            view.SetBinding(DataViewBase.AllowSortingProperty,
                new Binding("AllowSorting"));
            if (view is GridViewBase)
            {
                view.SetBinding(GridViewBase.AllowGroupingProperty,
                    new Binding("AllowGrouping"));
                view.SetBinding(GridViewBase.ShowGroupPanelProperty,
                    new Binding("ShowGroupPanel"));
            }
        }

        /// <summary>
        /// The binding is TwoWay, so the grid and the view model share one EntityType value in both
        /// directions.
        /// </summary>
        private static void SetStandardGridBindings(DalritorWpfGrid grid)
        {
            grid.SetBinding(DalritorWpfGrid.EntityTypeProperty,
                new Binding("EntityType")
                {
                    Mode = BindingMode.TwoWay
                });
        }

        private UserControl CreateWpfControl(RepositoryViewer repositoryViewer)
        {
            // The provider is looked up by the viewer's name, and the object it returns creates
            // the view with fixed arguments. Any result that is not a UserControl becomes null.
            var viewer = CustomListViewsProvider.GetCustomListViewEntityTypes(repositoryViewer.Name)
                .CreateView(null, true, false,
                    true);
            return viewer as UserControl;
        }

        /// <summary>
        /// The view settings for the grid.  This is used by the design binding to create the
        /// correct grid.
        /// </summary>
        public static readonly DependencyProperty ListViewSettingsProperty = DependencyProperty.Register(
            "ListViewSettings", typeof(ListViewSettings), typeof(EntitiesGridDesign),
            new PropertyMetadata(ListViewSettingsChanged));

        /// <summary>
        /// The view style setting for the design grid. This is the style that will be used
        /// by the design grid to display.
        /// </summary>
        public static readonly DependencyProperty GridViewStyleProperty = DependencyProperty.Register(
            "GridViewStyle", typeof(GridViewStyle), typeof(EntitiesGridDesign), new PropertyMetadata(GridViewStyleChanged));

        /// <summary>
        /// The show settings property.  This property makes the settings panel visible in
        /// the design grid.
        /// </summary>
        public static readonly DependencyProperty ShowSettingsProperty = DependencyProperty.Register(
            "ShowSettings", typeof(bool), typeof(EntitiesGridDesign), new PropertyMetadata(ShowSettingsChanged));

        /// <summary>
        /// The view model used by the grid settings panel.
        /// </summary>
        public IEntitiesCollectionDesignViewModel ViewModel => DataContext as IEntitiesCollectionDesignViewModel;

        /// <summary>
        /// The constructor for the design form.
        /// </summary>
        public EntitiesGridDesign()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The custom list view provider.  This is used to get custom wpf controls to use
        /// as grids.
        /// </summary>
        public ICustomCollectionViewersProvider CustomListViewsProvider { get; set; }
    }
}
