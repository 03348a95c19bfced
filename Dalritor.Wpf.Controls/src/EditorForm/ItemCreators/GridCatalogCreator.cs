/*
 * Builds an entity grid for an editor form from the attributes of a layout XML element.
 * ReadPropertiesFromXml copies those attributes into a dictionary. ReadFromXml turns them into
 * DbEntitiesRepository settings (entity type, list view settings, filter, child types, properties
 * to load, default sort, row limit), and the grid factory wraps those settings in a UI element. It
 * then ties the grid's view model to the form: current-row changes reach the top-most parent, and
 * read-only state follows the context. For an EntitiesGrid it can also swap the table view for a
 * card or tree view and set search and filter panel options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;

using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;

using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm.ItemCreators
{
    public class GridCatalogCreator : EditorFormItemCreator
    {
        private readonly IExpressionParsing _expressionParsing;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IEntityManager _entityManager;
        private readonly IListViewSettingsService _listViewSettingsService;

        public GridCatalogCreator(
            IExpressionParsing expressionParsing,
            IEntitiesGridFactory entitiesGridFactory,
            IEntityManager entityManager,
            IListViewSettingsService listViewSettingsService)
        {
            _expressionParsing = expressionParsing;
            _entitiesGridFactory = entitiesGridFactory;
            _entityManager = entityManager;
            _listViewSettingsService = listViewSettingsService;
        }

        public override string Prefix => "gc_";

        public override UIElement ReadFromXml(Dictionary<string, string> e, LayoutItemViewModel context, bool isOnTabbedControl)
        {
            // A blank EntityType, or a name that the model of the form entity's type does not
            // know, produces null rather than a control.
            var type = e["EntityType"];
            if (string.IsNullOrEmpty(type))
            {
                return null;
            }

            var entityType = context.Entity.EntityType.Model.GetEntityType(type);
            if (entityType == null)
            {
                // Пропускаем добавление компонента в форму
                return null;
            }

            // Every later use of settings.View goes through ?., so settings without a view fall
            // back to the entity type alone as child type and to an empty default sort.
            var settings = _listViewSettingsService.GetSettingsByName(entityType, e["ListViewSettings"], true, true);

            var filter = _expressionParsing.Parse(e["Filter"]);
            // Possible child types: with ShowChildTypes, whatever GetChildTypesAndSelf returns;
            // otherwise, with ShowSpecificChildTypes such as "A;B", each ';'-separated name is
            // looked up in the model; otherwise just the entity type itself.
            var childTypes = settings.View?.ShowChildTypes == true
                ? entityType.GetChildTypesAndSelf().ToArray()
                : (!string.IsNullOrEmpty(settings.View?.ShowSpecificChildTypes)
                    ? settings.View?.ShowSpecificChildTypes.Split(';').Select(it => context.Entity.EntityType.Model.GetEntityType(it))
                    : new[] { entityType });

            List<CombinedEntityPropertyInfo> properties;

            // Unless ShowOnlyDisplayProperty parses as true, the properties come from the list
            // view settings; with true, only the display property (Name when the value is null)
            // and EntityIcon are loaded. bool.Parse ignores case and throws on text other than
            // true or false.
            if (!bool.Parse(e["ShowOnlyDisplayProperty"] ?? "false"))
            {
                properties = DbEntitiesRepositorySettings.CreatePropertiesToLoad(settings, false);
            }
            else
            {
                properties = new List<CombinedEntityPropertyInfo>
                {
                    new CombinedEntityPropertyInfo(entityType, e["DisplayProperty"] ?? "Name"),
                    new CombinedEntityPropertyInfo(entityType, "EntityIcon")
                };
            }

            var parentPropertyName = e["ParentProperty"];
            // The parent property is appended once, and only if no loaded property already has
            // that name, so it is always fetched but never duplicated.
            if (!string.IsNullOrWhiteSpace(parentPropertyName) && properties.All(p => p.Name != parentPropertyName))
            {
                properties.Add(new CombinedEntityPropertyInfo(entityType, parentPropertyName));
            }

            var displayCountStr = e["DisplayCount"];
            int displayCount;
            int? max = null;

            // DisplayCount becomes the Top limit only when it parses as an int: "50" gives Top =
            // 50, while a blank value or "abc" leaves Top null.
            if (int.TryParse(displayCountStr, out displayCount))
            {
                max = displayCount;
            }

            // LoadAsync defaults to true and LoadImmediately to false when their values are null;
            // the default sort is the view's sorting mapped to OrderByProperty pairs, or an empty
            // list without a view.
            var element = _entitiesGridFactory.CreateGridWithAsyncDataStore(
                new DbEntitiesRepository<IEntity>(
                    new DbEntitiesRepositorySettings
                        {
                            ListViewSettings = settings,
                            Container = context.Entity,
                            CollectionItemEntityType = entityType,
                            Filter = filter,
                            PossibleChildTypes = childTypes,
                            PropertiesToLoad = properties,
                            DefaultSort = settings.View?.GetSorting().Select(s => new OrderByProperty(s.Item1, s.Item2)).ToList() ?? new List<OrderByProperty>(),
                            Top = max
                        },
                    _entityManager),
                bool.Parse(e["LoadAsync"] ?? "true"),
                bool.Parse(e["LoadImmediately"] ?? "false"),
                context.GetTopMostParent().ParentControl
                );

            // The remaining setup depends on what the factory returned: each step checks the type
            // of the element or of its DataContext and is skipped when it does not match.
            if (element is FrameworkElement frameworkElement)
            {
                var provider = frameworkElement.DataContext as ICurrentDataProvider;

                if (provider != null)
                {
                    // Current-row changes in the grid are forwarded to the form's top-most parent
                    // as the current object's EntityListContext, or as null when nothing is
                    // current.
                    provider.CurrentDataChanged += () =>
                    {
                        context.GetTopMostParent().OnCurrentDataChanged(provider.GetCurrentDataObject()?.EntityListContext);
                    };
                }

                var baseEntitiesGridViewModel = frameworkElement.DataContext as BaseEntitiesGridViewModel;
                if (baseEntitiesGridViewModel != null)
                {
                    // ShowGridSettings and LoadMannualy override the view model only when present;
                    // blank values keep its current settings.
                    var showGridSettingsStr = e["ShowGridSettings"];
                    if (!string.IsNullOrWhiteSpace(showGridSettingsStr))
                    {
                        baseEntitiesGridViewModel.SettingsPanelVisible = bool.Parse(showGridSettingsStr);
                    }

                    var loadMannualyStr = e["LoadMannualy"];
                    if (!string.IsNullOrWhiteSpace(loadMannualyStr))
                    {
                        baseEntitiesGridViewModel.LoadManually = bool.Parse(loadMannualyStr);
                    }

                    // The raw DisplayCount string is passed on even when it did not parse as a
                    // number.
                    baseEntitiesGridViewModel.MaxCountStr = displayCountStr;

                    // The grid's read-only state is copied now and copied again whenever the
                    // context raises PropertyChanged for IsReadOnly.
                    baseEntitiesGridViewModel.IsReadOnly = context.IsReadOnly;
                    context.PropertyChanged += (sender, args) =>
                    {
                        if (args.PropertyName == "IsReadOnly")
                        {
                            baseEntitiesGridViewModel.IsReadOnly = context.IsReadOnly;
                        }
                    };
                }

                var maxGridHeight = e["MaxGridHeight"];
                // Without MaxGridHeight the grid is capped at 500; a given value is parsed with
                // the current culture.
                frameworkElement.MaxHeight = !string.IsNullOrWhiteSpace(maxGridHeight) ? double.Parse(maxGridHeight) : 500;

                element.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
                element.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);

                (frameworkElement.DataContext as IDeferredLoadControlModel)?.SetVisibleToUser(!isOnTabbedControl);
            }

            // Only an EntitiesGrid gets the view style and search options below; any other element
            // is returned as configured so far.
            if (!(element is EntitiesGrid grid))
            {
                return element;
            }

            var oldView = grid.MainEntitiesGridControl.View;
            var viewStyle = e["GridViewStyle"];
            // A blank GridViewStyle means Table; Enum.Parse here is case-sensitive and throws
            // ArgumentException for an unknown name.
            var gridViewStyle = !string.IsNullOrWhiteSpace(viewStyle) ? (GridViewStyle)Enum.Parse(typeof(GridViewStyle), viewStyle) : GridViewStyle.Table;

            switch (gridViewStyle)
            {
                // Table keeps whatever view the grid already has.
                case GridViewStyle.Table:
                    break;

                case GridViewStyle.Card:
                    // The view is replaced only when it is not already a CardView; the new view's
                    // grouping, sorting, filtering and group panel flags are bound by path
                    // (AllowGrouping, AllowSorting, AllowFilter, ShowGroupPanel).
                    if (!(oldView is CardView))
                    {
                        grid.MainEntitiesGridControl.View = new CardView { AllowEditing = false };
                        var cardView = (CardView)grid.MainEntitiesGridControl.View;
                        cardView.SetBinding(CardView.AllowGroupingProperty, new Binding("AllowGrouping"));
                        cardView.SetBinding(CardView.AllowSortingProperty, new Binding("AllowSorting"));
                        cardView.SetBinding(CardView.AllowColumnFilteringProperty, new Binding("AllowFilter"));
                        cardView.SetBinding(CardView.ShowGroupPanelProperty, new Binding("ShowGroupPanel"));
                        cardView.NavigationStyle = GridViewNavigationStyle.Row;
                        cardView.WaitIndicatorType = WaitIndicatorType.Panel;
                        cardView.ShowTotalSummary = true;
                        cardView.ImmediateUpdateRowPosition = false;
                    }

                    break;

                case GridViewStyle.Tree:
                    // Likewise, a TreeListView is created only if the grid does not already use
                    // one.
                    if (!(oldView is TreeListView))
                    {
                        grid.MainEntitiesGridControl.View = new TreeListView { AllowEditing = false };
                        var tlv = (TreeListView)grid.MainEntitiesGridControl.View;

                        tlv.SetBinding(CardView.AllowSortingProperty, new Binding("AllowSorting"));
                        tlv.SetBinding(CardView.AllowColumnFilteringProperty, new Binding("AllowFilter"));
                        tlv.NavigationStyle = GridViewNavigationStyle.Row;
                        tlv.ShowIndicator = true;
                        tlv.WaitIndicatorType = WaitIndicatorType.Panel;
                        tlv.ShowAutoFilterRow = true;
                        tlv.ShowTotalSummary = true;
                        // The tree is built from row fields: a row whose ParentUid equals another
                        // row's Uid is shown under that row.
                        tlv.KeyFieldName = "Uid";
                        tlv.ParentFieldName = "ParentUid";
                    }

                    break;

                // Enum.Parse also accepts numbers, so a value such as "7" yields an undefined
                // GridViewStyle and ends up here.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // управление поиском
            var searchPanelFindMode = e["SearchPanelFindMode"];
            // These settings go to the view that is current after the switch above, so they also
            // apply to a new card or tree view; each one changes only when its attribute is
            // non-blank.
            if (!string.IsNullOrWhiteSpace(searchPanelFindMode))
            {
                grid.MainEntitiesGridControl.View.SearchPanelFindMode = (DevExpress.Xpf.Editors.FindMode)Enum.Parse(typeof(DevExpress.Xpf.Editors.FindMode), searchPanelFindMode);
            }

            var showFilterPanelMode = e["ShowFilterPanelMode"];
            if (!string.IsNullOrWhiteSpace(showFilterPanelMode))
            {
                grid.MainEntitiesGridControl.View.ShowFilterPanelMode = (ShowFilterPanelMode)Enum.Parse(typeof(ShowFilterPanelMode), showFilterPanelMode);
            }

            var showSearchPanelFindButton = e["ShowSearchPanelFindButton"];
            if (!string.IsNullOrWhiteSpace(showSearchPanelFindButton))
            {
                grid.MainEntitiesGridControl.View.ShowSearchPanelFindButton = bool.Parse(showSearchPanelFindButton);
            }

            var showSearchPanelMode = e["ShowSearchPanelMode"];
            if (!string.IsNullOrWhiteSpace(showSearchPanelMode))
            {
                grid.MainEntitiesGridControl.View.ShowSearchPanelMode = (ShowSearchPanelMode)Enum.Parse(typeof(ShowSearchPanelMode), showSearchPanelMode);
            }

            return element;
        }

        /// <summary>
        /// Copies all 17 attributes that ReadFromXml reads, under the same keys, including the
        /// spelling LoadMannualy; ReadFromXml indexes every key directly, so none may be dropped
        /// here.
        /// </summary>
        public override Dictionary<string, string> ReadPropertiesFromXml(LayoutControlReadElementFromXMLEventArgs e)
        {
            return new Dictionary<string, string>
            {
                { "EntityType", e.Xml.GetAttribute("EntityType") },
                { "ListViewSettings", e.Xml.GetAttribute("ListViewSettings") },
                { "Filter", e.Xml.GetAttribute("Filter") },
                { "ShowOnlyDisplayProperty", e.Xml.GetAttribute("ShowOnlyDisplayProperty") },
                { "DisplayProperty", e.Xml.GetAttribute("DisplayProperty") },
                { "ParentProperty", e.Xml.GetAttribute("ParentProperty") },
                { "LoadAsync", e.Xml.GetAttribute("LoadAsync") },
                { "LoadImmediately", e.Xml.GetAttribute("LoadImmediately") },
                { "MaxGridHeight", e.Xml.GetAttribute("MaxGridHeight") },
                { "GridViewStyle", e.Xml.GetAttribute("GridViewStyle") },
                { "SearchPanelFindMode", e.Xml.GetAttribute("SearchPanelFindMode") },
                { "ShowFilterPanelMode", e.Xml.GetAttribute("ShowFilterPanelMode") },
                { "ShowSearchPanelFindButton", e.Xml.GetAttribute("ShowSearchPanelFindButton") },
                { "ShowSearchPanelMode", e.Xml.GetAttribute("ShowSearchPanelMode") },
                { "ShowGridSettings", e.Xml.GetAttribute("ShowGridSettings") },
                { "LoadMannualy", e.Xml.GetAttribute("LoadMannualy") },
                { "DisplayCount", e.Xml.GetAttribute("DisplayCount") },
            };
        }
    }
}
