/*
 * Builds fixed lists that pair a resource-string name with an enum value, one list per setting
 * kind offered by the list-view settings editor. Each list is a static, getter-only
 * ObservableCollection filled by an initializer the first time the class is used, so every
 * consumer in the process shares the same instances. The getter prevents replacing a list, but
 * items can still be added or removed, and such a change reaches every place bound to that list.
 * The order written here is the order the items are enumerated in.
 */
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Data;
using Dalritor.Wpf.Controls.Properties;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.XtraGrid;
using FindMode = DevExpress.Xpf.Editors.FindMode;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public static class EnumItemsSourceHelper
    {
        /// <summary>
        /// Two entries, table first; each Resources lookup in this class runs once during static
        /// initialization, not each time a list is read.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<GridViewStyle>> GridViewTypesItemsSource { get; } = new ObservableCollection<GenericItemInfo<GridViewStyle>> {
                new GenericItemInfo<GridViewStyle> { Name = Resources.GridViewTypes_TableView, Value = GridViewStyle.TableView },
                new GenericItemInfo<GridViewStyle> { Name = Resources.GridViewTypes_TreeView, Value = GridViewStyle.TreeView }
            };

        /// <summary>
        /// Six entries, with None placed last after the specific areas; reordering the initializer
        /// lines reorders the choices with no other effect.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<BestFitArea>> BestFitAreaItemsSource { get; } = new ObservableCollection<GenericItemInfo<BestFitArea>> {
                new GenericItemInfo<BestFitArea> { Name = Resources.BestFitArea_All, Value = BestFitArea.All },
                new GenericItemInfo<BestFitArea> { Name = Resources.BestFitArea_Header, Value = BestFitArea.Header },
                new GenericItemInfo<BestFitArea> { Name = Resources.BestFitArea_Rows, Value = BestFitArea.Rows },
                new GenericItemInfo<BestFitArea> { Name = Resources.BestFitArea_GroupSummary, Value = BestFitArea.GroupSummary },
                new GenericItemInfo<BestFitArea> { Name = Resources.BestFitArea_TotalSummary, Value = BestFitArea.TotalSummary },
                new GenericItemInfo<BestFitArea> { Name = Resources.BestFitArea_None, Value = BestFitArea.None },
            };

        /// <summary>
        /// Five modes written in alphabetical order of their member names, which is why Default
        /// comes second rather than first.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<BestFitMode>> BestFitModeItemsSource { get; } = new ObservableCollection<GenericItemInfo<BestFitMode>> {
                new GenericItemInfo<BestFitMode> { Name = Resources.BestFitMode_AllRows, Value = BestFitMode.AllRows },
                new GenericItemInfo<BestFitMode> { Name = Resources.BestFitMode_Default, Value = BestFitMode.Default },
                new GenericItemInfo<BestFitMode> { Name = Resources.BestFitMode_DistinctValues, Value = BestFitMode.DistinctValues },
                new GenericItemInfo<BestFitMode> { Name = Resources.BestFitMode_Smart, Value = BestFitMode.Smart },
                new GenericItemInfo<BestFitMode> { Name = Resources.BestFitMode_VisibleRows, Value = BestFitMode.VisibleRows },
            };

        /// <summary>
        /// A value of the enum that has no item in its list cannot be matched to an entry by value;
        /// this one offers only AlignByColumns and Default.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<GroupSummaryDisplayMode>> GroupSummaryDisplayModeItemsSource { get; } = new ObservableCollection<GenericItemInfo<GroupSummaryDisplayMode>> {
                new GenericItemInfo<GroupSummaryDisplayMode> { Name = Resources.GroupSummaryDisplayMode_AlignByColumns, Value = GroupSummaryDisplayMode.AlignByColumns },
                new GenericItemInfo<GroupSummaryDisplayMode> { Name = Resources.GroupSummaryDisplayMode_Default, Value = GroupSummaryDisplayMode.Default },
            };

        /// <summary>
        /// Three panel modes, Default first and ShowAlways last; the names come from resources, so
        /// the shown text can differ from the member names.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<ShowFilterPanelMode>> ShowFilterPanelModeItemsSource { get; } = new ObservableCollection<GenericItemInfo<ShowFilterPanelMode>> {
                new GenericItemInfo<ShowFilterPanelMode> { Name = Resources.ShowFilterPanelMode_Default, Value = ShowFilterPanelMode.Default },
                new GenericItemInfo<ShowFilterPanelMode> { Name = Resources.ShowFilterPanelMode_Never, Value = ShowFilterPanelMode.Never },
                new GenericItemInfo<ShowFilterPanelMode> { Name = Resources.ShowFilterPanelMode_ShowAlways, Value = ShowFilterPanelMode.ShowAlways },
            };

        /// <summary>
        /// Three filter modes listed as Smart, Extended, Standard; entries are split over two lines
        /// each, but they are built the same way as in the other lists.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<TreeListFilterMode>> TreeListFilterModeItemsSource { get; } = new ObservableCollection<GenericItemInfo<TreeListFilterMode>> {
                new GenericItemInfo<TreeListFilterMode>
                    { Name = Resources.TreeListFilterMode_Smart, Value = TreeListFilterMode.Smart },
                new GenericItemInfo<TreeListFilterMode>
                    { Name = Resources.TreeListFilterMode_Extended, Value = TreeListFilterMode.Extended },
                new GenericItemInfo<TreeListFilterMode>
                    { Name = Resources.TreeListFilterMode_Standard, Value = TreeListFilterMode.Standard },
            };

        /// <summary>
        /// Three search panel modes in the order Default, Always, Never, which differs from the
        /// Default, Never, ShowAlways order of the filter panel list above.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<ShowSearchPanelMode>> ShowSearchPanelModeItemsSource { get; } = new ObservableCollection<GenericItemInfo<ShowSearchPanelMode>> {
                new GenericItemInfo<ShowSearchPanelMode> { Name = Resources.ShowSearchPanelMode_Default, Value = ShowSearchPanelMode.Default },
                new GenericItemInfo<ShowSearchPanelMode> { Name = Resources.ShowSearchPanelMode_Always, Value = ShowSearchPanelMode.Always },
                new GenericItemInfo<ShowSearchPanelMode> { Name = Resources.ShowSearchPanelMode_Never, Value = ShowSearchPanelMode.Never },
            };

        /// <summary>
        /// FindMode here resolves to DevExpress.Xpf.Editors.FindMode through the using alias, not
        /// to any other FindMode type in the imported namespaces; changing that alias changes which
        /// enum both entries use.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<FindMode>> FindModeItemsSource { get; } = new ObservableCollection<GenericItemInfo<FindMode>> {
                new GenericItemInfo<FindMode> { Name = Resources.FindMode_Always, Value = FindMode.Always },
                new GenericItemInfo<FindMode> { Name = Resources.FindMode_FindClick, Value = FindMode.FindClick }
            };

        /// <summary>
        /// Three fixing positions, starting with None, then Left and Right.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<FixedStyle>> FixedStyleItemsSource { get; } = new ObservableCollection<GenericItemInfo<FixedStyle>> {
                new GenericItemInfo<FixedStyle> { Name = Resources.FixedStyle_None, Value = FixedStyle.None },
                new GenericItemInfo<FixedStyle> { Name = Resources.FixedStyle_Left, Value = FixedStyle.Left },
                new GenericItemInfo<FixedStyle> { Name = Resources.FixedStyle_Right, Value = FixedStyle.Right }
            };

        /// <summary>
        /// Eight grouping intervals; the four date-based ones, Date, DateMonth, DateRange and
        /// DateYear, are kept together between Alphabetical and DisplayText.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<ColumnGroupInterval>> ColumnGroupIntervalItemsSource { get; } = new ObservableCollection<GenericItemInfo<ColumnGroupInterval>> {
                new GenericItemInfo<ColumnGroupInterval> { Name = Resources.ColumnGroupInterval_Default, Value = ColumnGroupInterval.Default },
                new GenericItemInfo<ColumnGroupInterval> { Name = Resources.ColumnGroupInterval_Value, Value = ColumnGroupInterval.Value },
                new GenericItemInfo<ColumnGroupInterval> { Name = Resources.ColumnGroupInterval_Alphabetical, Value = ColumnGroupInterval.Alphabetical },
                new GenericItemInfo<ColumnGroupInterval> { Name = Resources.ColumnGroupInterval_Date, Value = ColumnGroupInterval.Date },
                new GenericItemInfo<ColumnGroupInterval> { Name = Resources.ColumnGroupInterval_DateMonth, Value = ColumnGroupInterval.DateMonth },
                new GenericItemInfo<ColumnGroupInterval> { Name = Resources.ColumnGroupInterval_DateRange, Value = ColumnGroupInterval.DateRange },
                new GenericItemInfo<ColumnGroupInterval> { Name = Resources.ColumnGroupInterval_DateYear, Value = ColumnGroupInterval.DateYear },
                new GenericItemInfo<ColumnGroupInterval> { Name = Resources.ColumnGroupInterval_DisplayText, Value = ColumnGroupInterval.DisplayText },
            };

        /// <summary>
        /// Four conditions, Default first, followed by Contains, Equals and Like.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<AutoFilterCondition>> AutoFilterConditionItemsSource { get; } = new ObservableCollection<GenericItemInfo<AutoFilterCondition>> {
                new GenericItemInfo<AutoFilterCondition> { Name = Resources.AutoFilterCondition_Default, Value = AutoFilterCondition.Default },
                new GenericItemInfo<AutoFilterCondition> { Name = Resources.AutoFilterCondition_Contains, Value = AutoFilterCondition.Contains },
                new GenericItemInfo<AutoFilterCondition> { Name = Resources.AutoFilterCondition_Equals, Value = AutoFilterCondition.Equals },
                new GenericItemInfo<AutoFilterCondition> { Name = Resources.AutoFilterCondition_Like, Value = AutoFilterCondition.Like }
            };

        /// <summary>
        /// Seven popup modes; after Default, List and CheckedList come four date variants, Date,
        /// DateAlt, DateCompact and DateSmart.
        /// </summary>
        public static ObservableCollection<GenericItemInfo<FilterPopupMode>> FilterPopupModeItemsSource { get; } = new ObservableCollection<GenericItemInfo<FilterPopupMode>>
            {
                new GenericItemInfo<FilterPopupMode>
                    { Name = Resources.FilterPopupMode_Default, Value = FilterPopupMode.Default },
                new GenericItemInfo<FilterPopupMode>
                    { Name = Resources.FilterPopupMode_List, Value = FilterPopupMode.List },
                new GenericItemInfo<FilterPopupMode>
                    { Name = Resources.FilterPopupMode_CheckedList, Value = FilterPopupMode.CheckedList },
                new GenericItemInfo<FilterPopupMode>
                    { Name = Resources.FilterPopupMode_Date, Value = FilterPopupMode.Date },
                new GenericItemInfo<FilterPopupMode>
                    { Name = Resources.FilterPopupMode_DateAlt, Value = FilterPopupMode.DateAlt },
                new GenericItemInfo<FilterPopupMode>
                    { Name = Resources.FilterPopupMode_DateCompact, Value = FilterPopupMode.DateCompact },
                new GenericItemInfo<FilterPopupMode>
                    { Name = Resources.FilterPopupMode_DateSmart, Value = FilterPopupMode.DateSmart },
            };
    }
}
