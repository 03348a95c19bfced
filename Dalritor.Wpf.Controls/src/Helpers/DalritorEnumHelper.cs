/*
 * Converts the application's own enum values into the matching WPF and DevExpress enums. It covers
 * docking, message box icons and buttons, list view grid settings and conditional formatting, and
 * it converts the grid and formatting enums back again. Each pair of enums shares one private
 * static dictionary keyed by the application value. The forward method indexes that dictionary
 * directly, and the reverse method scans its pairs for the first one whose value equals the grid
 * value. The tables are built once, when the class is first touched, and are only read afterwards,
 * so callers need no setup or call order. Input that no table holds throws, except for message box
 * buttons, which fall back to OK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Layout.Core;
using SConditionRule = Dalritor.Core.DataStruct.ListViews.FormatCondition.ConditionRule;
using SConditionalFormattingValueType = Dalritor.Core.DataStruct.ListViews.FormatCondition.ConditionalFormattingValueType;
using SThresholdComparisonType = Dalritor.Core.DataStruct.ListViews.FormatCondition.ThresholdComparisonType;
using STopBottomRule = Dalritor.Core.DataStruct.ListViews.FormatCondition.TopBottomRule;
using SUniqueDuplicateRule = Dalritor.Core.DataStruct.ListViews.FormatCondition.UniqueDuplicateRule;
namespace Dalritor.Wpf.Controls.Helpers
{
    // Core.X in this file means the core's namespaces, not Dalritor.Wpf.Controls.Core.
    using Core = Dalritor.Core;

    /// <summary>
    /// Static class of extension methods, so a caller writes value.ToDxBestFitMode() rather than
    /// passing the value as an argument. A new pair of enums follows the same pattern: one
    /// dictionary plus a forward and a reverse method. Every dictionary is a static field
    /// initializer. A duplicate key in any of them makes the collection initializer's Add throw
    /// ArgumentException while the type initializes. That surfaces as TypeInitializationException
    /// on the first call to any method here, not only the one that reads the broken table.
    /// </summary>
    public static class DalritorEnumHelper
    {
        private static readonly Dictionary<Core.Components.DockStyle, DockType> _dockToWpfMap =
            new Dictionary<Core.Components.DockStyle, DockType>
                {
                    {Core.Components.DockStyle.Left, DockType.Left},
                    {Core.Components.DockStyle.Right, DockType.Right},
                    {Core.Components.DockStyle.Top, DockType.Top},
                    {Core.Components.DockStyle.Bottom, DockType.Bottom},
                    {Core.Components.DockStyle.Fill, DockType.Fill},
                    {Core.Components.DockStyle.None, DockType.None},
                };

        /// <summary>
        /// Four icon kinds. The shorter core names Info and Warn map to MessageBoxImage.Information
        /// and MessageBoxImage.Warning, and Error and Question keep their names.
        /// </summary>
        private static readonly Dictionary<Core.Components.IconType, MessageBoxImage> _iconToWpfMap =
            new Dictionary<Core.Components.IconType, MessageBoxImage>
                {
                    {Core.Components.IconType.Error, MessageBoxImage.Error},
                    {Core.Components.IconType.Info, MessageBoxImage.Information},
                    {Core.Components.IconType.Warn, MessageBoxImage.Warning},
                    {Core.Components.IconType.Question, MessageBoxImage.Question}
                };

        /// <summary>
        /// Only three button sets are listed. A miss here is not an error, unlike in the other
        /// tables, because ToMessageBoxButton checks membership first and substitutes OK.
        /// </summary>
        private static readonly Dictionary<Core.Components.ButtonsType, MessageBoxButton> _buttonToWpfMap =
            new Dictionary<Core.Components.ButtonsType, MessageBoxButton>
                {
                    {Core.Components.ButtonsType.Ok, MessageBoxButton.OK},
                    {Core.Components.ButtonsType.OkAndCancel, MessageBoxButton.OKCancel},
                    {Core.Components.ButtonsType.YesNo, MessageBoxButton.YesNo},
                };

        // DataStruct.ListView
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.BestFitArea, BestFitArea>
            _bestFitAreaToDxMap =
                new Dictionary<Core.DataStruct.ListViews.DxEnums.BestFitArea, BestFitArea>
                    {
                        {Core.DataStruct.ListViews.DxEnums.BestFitArea.None, BestFitArea.None},
                        {Core.DataStruct.ListViews.DxEnums.BestFitArea.Header, BestFitArea.Header},
                        {Core.DataStruct.ListViews.DxEnums.BestFitArea.Rows, BestFitArea.Rows},
                        {Core.DataStruct.ListViews.DxEnums.BestFitArea.GroupFooter, BestFitArea.GroupFooter},
                        {Core.DataStruct.ListViews.DxEnums.BestFitArea.All, BestFitArea.All},
                        {Core.DataStruct.ListViews.DxEnums.BestFitArea.TotalSummary, BestFitArea.TotalSummary},
                        {Core.DataStruct.ListViews.DxEnums.BestFitArea.GroupSummary, BestFitArea.GroupSummary},
                    };

        /// <summary>
        /// Five best-fit modes mapped name for name. The values are distinct, so ToBestFitMode
        /// undoes ToDxBestFitMode exactly for these five. Any other grid BestFitMode makes it throw
        /// InvalidOperationException.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.BestFitMode, BestFitMode> _bestFitModeToDxMap =
            new Dictionary<Core.DataStruct.ListViews.DxEnums.BestFitMode, BestFitMode>
                {
                    {Core.DataStruct.ListViews.DxEnums.BestFitMode.Default, BestFitMode.Default},
                    {Core.DataStruct.ListViews.DxEnums.BestFitMode.AllRows, BestFitMode.AllRows},
                    {Core.DataStruct.ListViews.DxEnums.BestFitMode.VisibleRows, BestFitMode.VisibleRows},
                    {Core.DataStruct.ListViews.DxEnums.BestFitMode.DistinctValues, BestFitMode.DistinctValues},
                    {Core.DataStruct.ListViews.DxEnums.BestFitMode.Smart, BestFitMode.Smart},
                };

        /// <summary>
        /// Three filter panel modes mapped name for name. The "always" member is ShowAlways here
        /// but Always in the search panel table below, so an edit to one table does not carry over
        /// to the other.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.ShowFilterPanelMode, ShowFilterPanelMode>
            _showFilterPanelModeToDxMap =
                new Dictionary<Core.DataStruct.ListViews.DxEnums.ShowFilterPanelMode, ShowFilterPanelMode>
                    {
                        {Core.DataStruct.ListViews.DxEnums.ShowFilterPanelMode.Default, ShowFilterPanelMode.Default},
                        {Core.DataStruct.ListViews.DxEnums.ShowFilterPanelMode.ShowAlways, ShowFilterPanelMode.ShowAlways},
                        {Core.DataStruct.ListViews.DxEnums.ShowFilterPanelMode.Never, ShowFilterPanelMode.Never},
                    };

        /// <summary>
        /// Three search panel modes, Default, Always and Never, each mapped to the grid member of
        /// the same name.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.ShowSearchPanelMode, ShowSearchPanelMode>
            _showSearchPanelModeToDxMap =
                new Dictionary<Core.DataStruct.ListViews.DxEnums.ShowSearchPanelMode, ShowSearchPanelMode>
                    {
                        {Core.DataStruct.ListViews.DxEnums.ShowSearchPanelMode.Default, ShowSearchPanelMode.Default},
                        {Core.DataStruct.ListViews.DxEnums.ShowSearchPanelMode.Always, ShowSearchPanelMode.Always},
                        {Core.DataStruct.ListViews.DxEnums.ShowSearchPanelMode.Never, ShowSearchPanelMode.Never},
                    };

        /// <summary>
        /// Only two find modes. The grid type is written in full because DevExpress.Xpf.Editors is
        /// not among the imported namespaces. A grid FindMode other than Always or FindClick makes
        /// ToFindMode throw.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.FindMode, DevExpress.Xpf.Editors.FindMode>
            _findModeToDxMap =
                new Dictionary<Core.DataStruct.ListViews.DxEnums.FindMode, DevExpress.Xpf.Editors.FindMode>
                    {
                        {Core.DataStruct.ListViews.DxEnums.FindMode.Always, DevExpress.Xpf.Editors.FindMode.Always},
                        {Core.DataStruct.ListViews.DxEnums.FindMode.FindClick,DevExpress.Xpf.Editors.FindMode.FindClick},
                    };

        /// <summary>
        /// Eight grouping intervals, including the four date-based ones and DisplayText, each
        /// mapped to the grid interval of the same name.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval, ColumnGroupInterval>
            _columnGroupIntervalToDxMap =
                new Dictionary<Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval, ColumnGroupInterval>
                    {
                        {Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval.Default, ColumnGroupInterval.Default},
                        {Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval.Value, ColumnGroupInterval.Value},
                        {Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval.Date, ColumnGroupInterval.Date},
                        {Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval.DateMonth, ColumnGroupInterval.DateMonth},
                        {Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval.DateYear, ColumnGroupInterval.DateYear},
                        {Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval.Alphabetical, ColumnGroupInterval.Alphabetical},
                        {Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval.DateRange, ColumnGroupInterval.DateRange},
                        {Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval.DisplayText, ColumnGroupInterval.DisplayText},
                    };

        /// <summary>
        /// Four auto-filter conditions with distinct values, so each grid value converts back to
        /// exactly one core value.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.AutoFilterCondition, AutoFilterCondition>
            _autoFilterConditionToDxMap =
                new Dictionary<Core.DataStruct.ListViews.DxEnums.AutoFilterCondition, AutoFilterCondition>
                    {
                        {Core.DataStruct.ListViews.DxEnums.AutoFilterCondition.Default, AutoFilterCondition.Default},
                        {Core.DataStruct.ListViews.DxEnums.AutoFilterCondition.Like, AutoFilterCondition.Like},
                        {Core.DataStruct.ListViews.DxEnums.AutoFilterCondition.Equals, AutoFilterCondition.Equals},
                        {Core.DataStruct.ListViews.DxEnums.AutoFilterCondition.Contains, AutoFilterCondition.Contains},
                    };

        /// <summary>
        /// Eight popup modes, among them Date, DateAlt, DateSmart and DateCompact, mapped name for
        /// name. The methods that read this table name their parameter autoFilterCondition, but
        /// they convert FilterPopupMode values.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.FilterPopupMode, FilterPopupMode>
            _filterPopupModeToDxMap =
                new Dictionary<Core.DataStruct.ListViews.DxEnums.FilterPopupMode, FilterPopupMode>
                    {
                        {Core.DataStruct.ListViews.DxEnums.FilterPopupMode.Default, FilterPopupMode.Default},
                        {Core.DataStruct.ListViews.DxEnums.FilterPopupMode.List, FilterPopupMode.List},
                        {Core.DataStruct.ListViews.DxEnums.FilterPopupMode.CheckedList, FilterPopupMode.CheckedList},
                        {Core.DataStruct.ListViews.DxEnums.FilterPopupMode.Custom, FilterPopupMode.Custom},
                        {Core.DataStruct.ListViews.DxEnums.FilterPopupMode.Date, FilterPopupMode.Date},
                        {Core.DataStruct.ListViews.DxEnums.FilterPopupMode.DateAlt, FilterPopupMode.DateAlt},
                        {Core.DataStruct.ListViews.DxEnums.FilterPopupMode.DateSmart, FilterPopupMode.DateSmart},
                        {Core.DataStruct.ListViews.DxEnums.FilterPopupMode.DateCompact, FilterPopupMode.DateCompact},
                    };

        /// <summary>
        /// The core SortOrder maps to the grid's ColumnSortOrder. The methods that read this table
        /// are ToColumnSortOrder and ToSortOrder, without the Dx prefix.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.SortOrder, ColumnSortOrder> _sortOrderToDxMap =
            new Dictionary<Core.DataStruct.ListViews.DxEnums.SortOrder, ColumnSortOrder>
                {
                    {Core.DataStruct.ListViews.DxEnums.SortOrder.Ascending, ColumnSortOrder.Ascending},
                    {Core.DataStruct.ListViews.DxEnums.SortOrder.Descending, ColumnSortOrder.Descending},
                    {Core.DataStruct.ListViews.DxEnums.SortOrder.None, ColumnSortOrder.None},
                };

        /// <summary>
        /// The core FixStyle maps to the grid's FixedStyle. The type names differ, but the three
        /// members Left, None and Right match by name.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.FixStyle, FixedStyle> _fixStyleToDxMap =
            new Dictionary<Core.DataStruct.ListViews.DxEnums.FixStyle, FixedStyle>
            {
                {Core.DataStruct.ListViews.DxEnums.FixStyle.Left, FixedStyle.Left},
                {Core.DataStruct.ListViews.DxEnums.FixStyle.None, FixedStyle.None},
                {Core.DataStruct.ListViews.DxEnums.FixStyle.Right, FixedStyle.Right},
            };

        /// <summary>
        /// Default (aligned by group level) becomes the grid's Default. When converting back,
        /// Default gives Default, and any other grid mode throws.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.GroupSummaryDisplayMode, GroupSummaryDisplayMode>
            _groupSummaryDisplayModeToDxMap =
                new Dictionary<Core.DataStruct.ListViews.DxEnums.GroupSummaryDisplayMode, GroupSummaryDisplayMode>
                    {
                        {Core.DataStruct.ListViews.DxEnums.GroupSummaryDisplayMode.AlignByColumns, GroupSummaryDisplayMode.AlignByColumns},
                        {Core.DataStruct.ListViews.DxEnums.GroupSummaryDisplayMode.Default, GroupSummaryDisplayMode.Default},
                    };

        /// <summary>
        /// Six summary kinds, including None. A grid SummaryItemType outside these six has no core
        /// counterpart and throws on the way back.
        /// </summary>
        private static readonly Dictionary<Core.DataStruct.ListViews.DxEnums.ListViewSummaryType, SummaryItemType>
            _summaryTypeToDxMap =
                new Dictionary<Core.DataStruct.ListViews.DxEnums.ListViewSummaryType, SummaryItemType>
                    {
                        {Core.DataStruct.ListViews.DxEnums.ListViewSummaryType.Average, SummaryItemType.Average},
                        {Core.DataStruct.ListViews.DxEnums.ListViewSummaryType.Count, SummaryItemType.Count},
                        {Core.DataStruct.ListViews.DxEnums.ListViewSummaryType.Max, SummaryItemType.Max},
                        {Core.DataStruct.ListViews.DxEnums.ListViewSummaryType.Min, SummaryItemType.Min},
                        {Core.DataStruct.ListViews.DxEnums.ListViewSummaryType.Sum, SummaryItemType.Sum},
                        {Core.DataStruct.ListViews.DxEnums.ListViewSummaryType.None, SummaryItemType.None},
                    };

        /// <summary>
        /// Ten condition rules: None, Expression, the six comparisons and the two range rules. The
        /// SConditionRule alias keeps the core enum apart from the unqualified ConditionRule on the
        /// value side.
        /// </summary>
        private static readonly  Dictionary<SConditionRule, ConditionRule> _conditionRuleToDxMap =
            new Dictionary<SConditionRule, ConditionRule>
                {
                    {SConditionRule.Expression, ConditionRule.Expression},
                    {SConditionRule.Equal, ConditionRule.Equal},
                    {SConditionRule.Between, ConditionRule.Between},
                    {SConditionRule.Less, ConditionRule.Less},
                    {SConditionRule.GreaterOrEqual,ConditionRule.GreaterOrEqual},
                    {SConditionRule.Greater, ConditionRule.Greater},
                    {SConditionRule.LessOrEqual, ConditionRule.LessOrEqual},
                    {SConditionRule.None, ConditionRule.None},
                    {SConditionRule.NotEqual, ConditionRule.NotEqual},
                    {SConditionRule.NotBetween, ConditionRule.NotBetween},
                };

        /// <summary>
        /// Six top/bottom rules: above and below average, plus the item and percent variants for
        /// the top and the bottom.
        /// </summary>
        private static readonly Dictionary<STopBottomRule, TopBottomRule> _topBottomRuleToDxMap =
            new Dictionary<STopBottomRule, TopBottomRule>
            {
                {STopBottomRule.AboveAverage, TopBottomRule.AboveAverage},
                {STopBottomRule.BelowAverage, TopBottomRule.BelowAverage},
                {STopBottomRule.BottomItems, TopBottomRule.BottomItems},
                {STopBottomRule.BottomPercent, TopBottomRule.BottomPercent},
                {STopBottomRule.TopItems, TopBottomRule.TopItems},
                {STopBottomRule.TopPercent, TopBottomRule.TopPercent},
            };

        /// <summary>
        /// Two entries, Unique and Duplicate, each mapped to the member of the same name.
        /// </summary>
        private static readonly Dictionary<SUniqueDuplicateRule, UniqueDuplicateRule> _uniqueDuplicateRuleToDxMap =
            new Dictionary<SUniqueDuplicateRule, UniqueDuplicateRule>
            {
                {SUniqueDuplicateRule.Unique, UniqueDuplicateRule.Unique},
                {SUniqueDuplicateRule.Duplicate, UniqueDuplicateRule.Duplicate},
            };

        /// <summary>
        /// Only Greater and GreaterOrEqual are mapped. Any value outside them throws
        /// KeyNotFoundException going forward and InvalidOperationException going back.
        /// </summary>
        private static readonly Dictionary<SThresholdComparisonType, ThresholdComparisonType> _thresholdComparisonTypeToDxMap =
        new Dictionary<SThresholdComparisonType, ThresholdComparisonType>
        {
            {SThresholdComparisonType.Greater,ThresholdComparisonType.Greater},
            {SThresholdComparisonType.GreaterOrEqual,ThresholdComparisonType.GreaterOrEqual},
        };

        /// <summary>
        /// Percent and Number keep their names.
        /// </summary>
        private static readonly Dictionary<SConditionalFormattingValueType, ConditionalFormattingValueType> _conditionalFormattingValueTypeToDxMap =
        new Dictionary<SConditionalFormattingValueType, ConditionalFormattingValueType>
        {
            {SConditionalFormattingValueType.Percent,ConditionalFormattingValueType.Percent},
            {SConditionalFormattingValueType.Number,ConditionalFormattingValueType.Number},
        };



        public static DockType ToDockType(this Core.Components.DockStyle dockStyle)
        {
            // Plain indexer lookup with no default. A DockStyle missing from the table throws
            // KeyNotFoundException.
            return _dockToWpfMap[dockStyle];
        }

        public static MessageBoxImage ToMessageBoxImage(this Core.Components.IconType iconType)
        {
            // For example, IconType.Warn yields MessageBoxImage.Warning. An IconType that is not a
            // key, such as one cast from an integer, throws KeyNotFoundException.
            return _iconToWpfMap[iconType];
        }

        public static MessageBoxButton ToMessageBoxButton(this Core.Components.ButtonsType buttonsType)
        {
            // The membership check is what lets this method never throw. For example,
            // (ButtonsType)99 fails ContainsKey and yields OK, while ButtonsType.OkAndCancel finds
            // its key and yields MessageBoxButton.OKCancel.
            if (_buttonToWpfMap.ContainsKey(buttonsType))
            {
                return _buttonToWpfMap[buttonsType];
            }

            // Fallback for every ButtonsType value that is not a key in the table.
            return MessageBoxButton.OK;
        }

        public static BestFitArea ToDxBestFitArea(this Core.DataStruct.ListViews.DxEnums.BestFitArea bestFitArea)
        {
            // Hash lookup on the core value. An unmapped BestFitArea throws KeyNotFoundException.
            return _bestFitAreaToDxMap[bestFitArea];
        }

        public static Core.DataStruct.ListViews.DxEnums.BestFitArea ToBestFitArea(this BestFitArea bestFitArea)
        {
            // Reverse lookup scans the seven pairs for the first one whose value equals the grid
            // area and returns its key. No two keys share a value, so the result is unique. For
            // example, BestFitArea.TotalSummary matches only the pair keyed TotalSummary. A grid
            // area found in no pair makes First throw InvalidOperationException.
            return _bestFitAreaToDxMap.First(pair => pair.Value == bestFitArea).Key;
        }

        public static BestFitMode ToDxBestFitMode(this Core.DataStruct.ListViews.DxEnums.BestFitMode bestFitMode)
        {
            // Hash lookup on the core value. A mode outside the five keys throws
            // KeyNotFoundException.
            return _bestFitModeToDxMap[bestFitMode];
        }

        public static Core.DataStruct.ListViews.DxEnums.BestFitMode ToBestFitMode(this BestFitMode bestFitMode)
        {
            // Same linear scan as ToBestFitArea. If two entries ever share a grid value, whichever
            // pair the dictionary enumerates first wins, and the other key can no longer be
            // reached.
            return _bestFitModeToDxMap.First(pair => pair.Value == bestFitMode).Key;
        }

        public static ShowFilterPanelMode ToDxShowFilterPanelMode(this Core.DataStruct.ListViews.DxEnums.ShowFilterPanelMode showFilterPanelMode)
        {
            // Direct lookup. A core filter panel mode outside the three keys throws.
            return _showFilterPanelModeToDxMap[showFilterPanelMode];
        }

        public static Core.DataStruct.ListViews.DxEnums.ShowFilterPanelMode ToShowFilterPanelMode(this ShowFilterPanelMode showFilterPanelMode)
        {
            // Linear scan over three pairs. ShowFilterPanelMode.Never returns the core Never.
            return _showFilterPanelModeToDxMap.First(pair => pair.Value == showFilterPanelMode).Key;
        }

        public static ShowSearchPanelMode ToDxShowSearchPanelMode(this Core.DataStruct.ListViews.DxEnums.ShowSearchPanelMode showSearchPanelMode)
        {
            // Direct lookup. A core search panel mode outside Default, Always and Never throws.
            return _showSearchPanelModeToDxMap[showSearchPanelMode];
        }

        public static Core.DataStruct.ListViews.DxEnums.ShowSearchPanelMode ToShowSearchPanelMode(this ShowSearchPanelMode showSearchPanelMode)
        {
            // Reverse scan. A grid search panel mode that is not one of the three values throws
            // InvalidOperationException.
            return _showSearchPanelModeToDxMap.First(pair => pair.Value == showSearchPanelMode).Key;
        }

        public static DevExpress.Xpf.Editors.FindMode ToDxFindMode(this Core.DataStruct.ListViews.DxEnums.FindMode findMode)
        {
            // Direct lookup. Either of the two core find modes converts, and anything else throws.
            return _findModeToDxMap[findMode];
        }

        public static Core.DataStruct.ListViews.DxEnums.FindMode ToFindMode(this DevExpress.Xpf.Editors.FindMode findMode)
        {
            // Reverse scan over the two pairs. FindClick returns the core FindClick.
            return _findModeToDxMap.First(pair => pair.Value == findMode).Key;
        }

        public static ColumnGroupInterval ToDxColumnGroupInterval(this Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval columnGroupInterval)
        {
            // Direct lookup on the core grouping interval.
            return _columnGroupIntervalToDxMap[columnGroupInterval];
        }

        public static Core.DataStruct.ListViews.DxEnums.ColumnGroupInterval ToColumnGroupInterval(this ColumnGroupInterval columnGroupInterval)
        {
            // Reverse scan over eight pairs. For example, ColumnGroupInterval.DateYear matches
            // only the pair keyed DateYear.
            return _columnGroupIntervalToDxMap.First(pair => pair.Value == columnGroupInterval).Key;
        }

        public static AutoFilterCondition ToDxAutoFilterCondition(this Core.DataStruct.ListViews.DxEnums.AutoFilterCondition autoFilterCondition)
        {
            // Direct lookup on the core filter condition.
            return _autoFilterConditionToDxMap[autoFilterCondition];
        }

        public static Core.DataStruct.ListViews.DxEnums.AutoFilterCondition ToAutoFilterCondition(this AutoFilterCondition autoFilterCondition)
        {
            // Reverse scan. AutoFilterCondition.Contains matches only the pair keyed Contains,
            // since no other pair holds that value.
            return _autoFilterConditionToDxMap.First(pair => pair.Value == autoFilterCondition).Key;
        }

        public static FilterPopupMode ToDxFilterPopupMode(this Core.DataStruct.ListViews.DxEnums.FilterPopupMode autoFilterCondition)
        {
            // Converts the core popup mode, despite the parameter name. An unmapped value throws
            // KeyNotFoundException.
            return _filterPopupModeToDxMap[autoFilterCondition];
        }

        public static Core.DataStruct.ListViews.DxEnums.FilterPopupMode ToFilterPopupMode(this FilterPopupMode autoFilterCondition)
        {
            // Reverse scan over the eight popup pairs. A grid popup mode not among them throws
            // InvalidOperationException.
            return _filterPopupModeToDxMap.First(pair => pair.Value == autoFilterCondition).Key;
        }

        public static ColumnSortOrder ToColumnSortOrder(this Core.DataStruct.ListViews.DxEnums.SortOrder sortOrder)
        {
            // For example, SortOrder.None yields ColumnSortOrder.None. None is a mapped value, not
            // an error.
            return _sortOrderToDxMap[sortOrder];
        }

        public static Core.DataStruct.ListViews.DxEnums.SortOrder ToSortOrder(this ColumnSortOrder columnSortOrder)
        {
            // Reverse scan over three pairs. ColumnSortOrder.Descending returns the core
            // Descending.
            return _sortOrderToDxMap.First(pair => pair.Value == columnSortOrder).Key;
        }

        public static FixedStyle ToFixedStyle(this Core.DataStruct.ListViews.DxEnums.FixStyle fixStyle)
        {
            // Direct lookup. The three core fix styles map to the FixedStyle member of the same
            // name.
            return _fixStyleToDxMap[fixStyle];
        }

        public static Core.DataStruct.ListViews.DxEnums.FixStyle ToFixStyle(this FixedStyle fixedStyle)
        {
            // Reverse scan. FixedStyle.Right returns the core Right.
            return _fixStyleToDxMap.First(pair => pair.Value == fixedStyle).Key;
        }

        /// <summary>
        /// Default becomes the grid's Default.
        /// </summary>
        public static GroupSummaryDisplayMode ToGroupSummaryDisplayMode(this Core.DataStruct.ListViews.DxEnums.GroupSummaryDisplayMode groupSummaryDisplayMode)
        {
            // Indexer lookup over two keys. A core mode outside AlignByColumns and Default throws
            // KeyNotFoundException.
            return _groupSummaryDisplayModeToDxMap[groupSummaryDisplayMode];
        }

        /// <summary>
        /// The grid's Default comes back as Default. Any other unmapped grid mode throws
        /// InvalidOperationException.
        /// </summary>
        public static Core.DataStruct.ListViews.DxEnums.GroupSummaryDisplayMode ToDalritorGroupSummaryDisplayMode(this GroupSummaryDisplayMode groupSummaryDisplayMode)
        {
            // For example, GroupSummaryDisplayMode.AlignByColumns matches the pair keyed
            // AlignByColumns and returns the core AlignByColumns.
            return _groupSummaryDisplayModeToDxMap.First(pair => pair.Value == groupSummaryDisplayMode).Key;
        }

        public static SummaryItemType ToSummaryItemType(this Core.DataStruct.ListViews.DxEnums.ListViewSummaryType summaryType)
        {
            // For example, ListViewSummaryType.Average yields SummaryItemType.Average. An unlisted
            // core type throws KeyNotFoundException.
            return _summaryTypeToDxMap[summaryType];
        }

        public static Core.DataStruct.ListViews.DxEnums.ListViewSummaryType ToListViewSummaryType(this SummaryItemType summaryType)
        {
            // Reverse scan over six pairs. SummaryItemType.Sum comes back as
            // ListViewSummaryType.Sum.
            return _summaryTypeToDxMap.First(pair => pair.Value == summaryType).Key;
        }

        public static ConditionRule ToConditionRule(this SConditionRule conditionRule)
        {
            // Direct lookup. Each of the ten core rules yields the grid rule of the same name.
            return _conditionRuleToDxMap[conditionRule];
        }

        public static SConditionRule ToDalritorConditionRule(this ConditionRule conditionRule)
        {
            // Reverse scan over ten pairs. For example, ConditionRule.NotBetween matches only the
            // pair keyed NotBetween.
            return _conditionRuleToDxMap.First(pair => pair.Value == conditionRule).Key;
        }

        public static TopBottomRule ToTopBottomRule(this STopBottomRule topBottomRule)
        {
            // Direct lookup on the core top/bottom rule.
            return _topBottomRuleToDxMap[topBottomRule];
        }

        public static STopBottomRule ToDalritorTopBottomRule(this TopBottomRule topBottomRule)
        {
            // Reverse scan. TopBottomRule.BottomPercent returns the core BottomPercent.
            return _topBottomRuleToDxMap.First(pair => pair.Value == topBottomRule).Key;
        }

        public static UniqueDuplicateRule ToUniqueDuplicateRule(this SUniqueDuplicateRule uniqueDuplicateRule)
        {
            // Direct lookup. Only Unique and Duplicate convert.
            return _uniqueDuplicateRuleToDxMap[uniqueDuplicateRule];
        }

        public static SUniqueDuplicateRule ToDalritorUniqueDuplicateRule(this UniqueDuplicateRule uniqueDuplicateRule)
        {
            // Reverse scan over two pairs. UniqueDuplicateRule.Duplicate returns the core
            // Duplicate.
            return _uniqueDuplicateRuleToDxMap.First(pair => pair.Value == uniqueDuplicateRule).Key;
        }

        public static ThresholdComparisonType ToThresholdComparisonType(this SThresholdComparisonType thresholdComparisonType)
        {
            // Direct lookup. The core GreaterOrEqual yields the grid's GreaterOrEqual.
            return _thresholdComparisonTypeToDxMap[thresholdComparisonType];
        }

        public static SThresholdComparisonType ToDalritorThresholdComparisonType(this ThresholdComparisonType thresholdComparisonType)
        {
            // Reverse scan over two pairs. A grid comparison other than Greater or GreaterOrEqual
            // throws InvalidOperationException.
            return _thresholdComparisonTypeToDxMap.First(pair => pair.Value == thresholdComparisonType).Key;
        }

        /// <summary>
        /// Direct lookup. A core value type outside Percent and Number throws KeyNotFoundException.
        /// </summary>
        public static ConditionalFormattingValueType ToConditionalFormattingValueType(this SConditionalFormattingValueType conditionalFormattingValueType)
        {
            // Percent becomes the grid's Percent here.
            return _conditionalFormattingValueTypeToDxMap[conditionalFormattingValueType];
        }

        /// <summary>
        /// Scans both pairs. ConditionalFormattingValueType.Number matches only the pair keyed
        /// Number.
        /// </summary>
        public static SConditionalFormattingValueType ToDalritorConditionalFormattingValueType(this ConditionalFormattingValueType conditionalFormattingValueType)
        {
            // The grid's Percent comes back as Percent. An unmapped value type throws
            // InvalidOperationException.
            return _conditionalFormattingValueTypeToDxMap.First(pair => pair.Value == conditionalFormattingValueType).Key;
        }


    }
}
