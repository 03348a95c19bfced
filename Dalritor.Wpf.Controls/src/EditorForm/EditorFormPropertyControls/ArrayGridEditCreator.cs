/*
 * Builds the table editor for an array-of-entities property on an editor form. The constructor
 * keeps the grid, command and list-view settings services and hands the rest to the base creator.
 * CreateControl reads the array from the entity, picks list-view settings and lets the grid
 * factory build the control. When that control is an EntitiesGrid, it also ties read-only state
 * and current-row changes to the parent view models, swaps the view for the requested style, and
 * then applies the search and filter-panel options.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    // Core.X in this file means the core's namespaces, not Dalritor.Wpf.Controls.Core.
    using Core = Dalritor.Core;

    /// <summary>
    /// Редактор массива сущностей в виде таблицы.
    /// </summary>
    internal class ArrayGridEditCreator : BaseArrayEditCreator
    {
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IListViewSettingsService _listViewSettingsService;

        public ArrayGridEditCreator(IEntitiesGridFactory entitiesGridFactory, IEntityCommandFactory entityCommandFactory,
            IEntityManager entityManager, Core.DataStruct.EntityFilter.IExpressionParsing expressionParsing,
            IEditorFormFactory editorFormFactory, IListViewSettingsService listViewSettingsService,
            Core.DataStruct.EntityFilter.IExpressionEvaluator expressionEvaluator) : base(entityManager, expressionParsing, editorFormFactory, expressionEvaluator)
        {
            _entitiesGridFactory = entitiesGridFactory;
            _entityCommandFactory = entityCommandFactory;
            _listViewSettingsService = listViewSettingsService;
        }

        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return null;
        }

        /// <summary>
        /// Works only with an ArrayPropertyEditorViewModel; any other view model yields null and no
        /// control is built.
        /// </summary>
        public override FrameworkElement CreateControl(IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, IEntity entity, string prefix = "")
        {
            var refViewModel = viewModel as ArrayPropertyEditorViewModel;
            if (refViewModel == null)
                return null;

            // The property is read by prefix plus name, so prefix "Order" and name "Lines" reads
            // "OrderLines". A stored value that is not an IArrayType<IEntity> makes this cast
            // throw, while null passes on to the grid factory.
            var value = (IArrayType<IEntity>)entity[prefix + property.Name];

            var dataType = property.GetDataType();

            // Named settings are tried first, and when that lookup returns null the type's default
            // settings are used. notHasOwn is set by the named lookup and feeds the
            // parent-property choice below.
            var settings = _listViewSettingsService.GetSettingsByName(dataType, refViewModel.ListViewSettingsName, out var notHasOwn, false, true) ??
                _listViewSettingsService.GetDefaultSettings(dataType, true, true);

            // The parent property is dropped only when notHasOwn is true and
            // ShowOnlyDisplayProperty is false; otherwise the view model's ParentProperty,
            // possibly null, is passed on.
            var parentProperty = notHasOwn && !refViewModel.ShowOnlyDisplayProperty ? null : refViewModel.ParentProperty;
            var entitiesGrid = _entitiesGridFactory.CreateGridForArray(value, settings, entity, refViewModel.DisplayProperty, parentProperty, viewModel.GetTopMostParent().ParentControl, _entityCommandFactory);
            entitiesGrid.MaxHeight = refViewModel.MaxHeight;
            if (entitiesGrid is EntitiesGrid entitiesGridAsGrid)
                entitiesGridAsGrid.ViewModel.SelectionMode = MultiSelectMode.Row;

            entitiesGrid.VerticalAlignment = VerticalAlignment.Stretch;
            entitiesGrid.HorizontalAlignment = HorizontalAlignment.Stretch;

            // A control that is not an EntitiesGrid is returned here with only its max height and
            // stretch alignment set. None of the wiring or view-style handling below reaches it.
            if (!(entitiesGrid is EntitiesGrid grid))
                return entitiesGrid;

            // Each change of the current row is forwarded to the top-most parent view model with
            // the current data object's EntityListContext.
            grid.ViewModel.CurrentDataChanged += () => viewModel.GetTopMostParent().OnCurrentDataChanged(grid.ViewModel.GetCurrentDataObject().EntityListContext);
            // The flag is copied once now and re-copied whenever the parent raises PropertyChanged
            // for IsReadOnly, so later toggles reach the grid too.
            grid.ViewModel.IsReadOnly = viewModel.ParentViewModel.IsReadOnly;
            viewModel.ParentViewModel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(BaseLayoutViewModel.IsReadOnly))
                    grid.ViewModel.IsReadOnly = viewModel.ParentViewModel.IsReadOnly;
            };

            var view = grid.MainEntitiesGridControl.View;
            // TableView keeps the factory's view. CardView and TreeListView replace the view only
            // when it is not already of that type, and any other value throws
            // ArgumentOutOfRangeException.
            switch (refViewModel.GridViewStyle)
            {
                case GridViewStyle.TableView:
                    break;
                case GridViewStyle.CardView:
                    if (!(view is CardView))
                    {
                        grid.MainEntitiesGridControl.View = new CardView {AllowEditing = false};
                        var edView = grid.MainEntitiesGridControl.View as CardView;
                        // These bindings carry only a path, so they resolve against the new view's
                        // inherited DataContext, which must expose these property names.
                        edView.SetBinding(CardView.AllowGroupingProperty, new Binding("AllowGrouping"));
                        edView.SetBinding(CardView.AllowSortingProperty, new Binding("AllowSorting"));
                        edView.SetBinding(CardView.AllowColumnFilteringProperty, new Binding("AllowFilter"));
                        edView.SetBinding(CardView.ShowGroupPanelProperty, new Binding("ShowGroupPanel"));

                        edView.NavigationStyle = GridViewNavigationStyle.Row;
                        edView.WaitIndicatorType = WaitIndicatorType.Panel;

                        edView.ShowTotalSummary = true;
                        edView.ImmediateUpdateRowPosition = false;
                    }

                    break;
                case GridViewStyle.TreeListView:
                    if (!(view is TreeListView))
                    {
                        var mainGridView = grid.MainEntitiesGridControl;
                        mainGridView.View = new TreeListView {AllowEditing = false};
                        var edView = grid.MainEntitiesGridControl.View as TreeListView;
                        edView.SetBinding(TreeListView.AllowSortingProperty, new Binding("AllowSorting"));
                        edView.SetBinding(TreeListView.AllowColumnFilteringProperty, new Binding("AllowFilter"));

                        edView.NavigationStyle = GridViewNavigationStyle.Row;
                        edView.ShowIndicator = true;
                        edView.WaitIndicatorType = WaitIndicatorType.Panel;
                        edView.ShowAutoFilterRow = true;

                        edView.ShowTotalSummary = true;
                        // Flat rows become a tree: a row whose ParentUid equals another row's Uid
                        // is shown as that row's child.
                        edView.KeyFieldName = "Uid";
                        edView.ParentFieldName = "ParentUid";
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // These are set after the switch so they land on the final view, including one just
            // created there.
            grid.MainEntitiesGridControl.View.SearchPanelFindMode = refViewModel.SearchPanelFindMode;
            grid.MainEntitiesGridControl.View.ShowFilterPanelMode = refViewModel.ShowFilterPanelMode;
            grid.MainEntitiesGridControl.View.ShowSearchPanelFindButton = refViewModel.ShowSearchPanelFindButton;
            grid.MainEntitiesGridControl.View.ShowSearchPanelMode = refViewModel.ShowSearchPanelMode;

            return entitiesGrid;
        }

        public override string Name => "ArrayGrid";

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            // Matches only when SystemType is exactly the open generic IArrayType<>.
            // ArrayListBoxEditCreator applies the same test, so this check alone does not choose
            // between the two.
            return entityType.SystemType == typeof(IArrayType<>);
        }
    }
}
