/*
 * Holds a saved grid layout. ListViewSettings names and captions a layout for an entity type and
 * owns a ListView; the ListView's flags hold grid, band, summary, grouping, filter and search
 * options, and its lists hold columns, bands, summaries and format conditions. ListView.GetSorting
 * turns the column list into a sort sequence: grouped columns come first by GroupIndex, then the
 * other sorted columns by SortIndex. A calculated column is represented by a fictive property info
 * built from its Id. ListViewSettingsExtension resolves a column's type the same way, from either
 * the property path or the expression's result type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ListViews.FormatCondition;
using Dalritor.Core.DataStruct.ListViews.DxEnums;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Core.Dependency;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.ListViews
{
    /// <summary>
    /// Layout of one grid or tree list. Scalar options are plain settable values, while the
    /// collection properties have no setters: they are created empty and only their contents
    /// change.
    /// </summary>
    public class ListView
    {
        // dx layout
        public string ParentPropertyName { get; set; }
        /// <summary>
        /// Resolved form of ParentPropertyName; each of the two is set on its own.
        /// </summary>
        public CombinedEntityPropertyInfo ParentPropertyInfo { get; set; }
        public GridViewStyle ViewType { get; set; }
        public DetailListView DetailView { get; set; }
        public bool UseForAllChildTypes { get; set; }
        public string UseForChildTypes { get; set; }
        public bool ShowChildTypes { get; set; }
        public string ShowSpecificChildTypes { get; set; }

        // dx options
        public int? MaxRowNumber { get; set; }
        public bool AllowResizing { get; set; }
        public bool AllowColumnMoving { get; set; }
        public bool AutoWidth { get; set; }
        public bool AllowBestFit { get; set; }
        public BestFitArea BestFitArea { get; set; }
        public BestFitMode BestFitMode { get; set; }
        public bool ApplyBestFit { get; set; }
        public bool ShowColumnHeaders { get; set; }
        public bool AllowChangeColumnParent { get; set; }
        public bool AllowChangeBandParent { get; set; }
        public bool AllowBandMoving { get; set; }
        public bool AllowBandResizing { get; set; }
        public bool ShowBandsPanel { get; set; }
        public bool AllowMoveColumnToDropArea { get; set; }
        public bool ShowNodeImages { get; set; }

        // dx summary options
        public bool ShowTotalSummary { get; set; }
        public bool ShowFixedTotalSummary { get; set; }

        // dx group options
        public GroupSummaryDisplayMode GroupSummaryDisplayMode { get; set; }
        public bool ShowGroupFooters { get; set; }
        public bool ShowGroupedColumns { get; set; }
        public bool AllowPartialGrouping { get; set; }
        public bool AllowGrouping { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool? AllowFixedGroups { get; set; }

        // dx filter options
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool AllowColumnFiltering { get; set; }
        public bool AllowFilterEditor { get; set; }
        public int FilterMode { get; set; }
        public bool ExpandNodesOnFiltering { get; set; }

        // dx search options
        public ShowSearchPanelMode ShowSearchPanelMode { get; set; }
        public FindMode SearchPanelFindMode { get; set; }

        // dx sorting options
        public bool AllowSorting { get; set; }

        public bool AllowConditionalFormattingMenu { get; set; }
        public bool AllowConditionalFormattingManager { get; set; }
        public bool AllowCellMerge { get; set; }
        public bool ShowDataNavigator { get; set; }
        public bool ShowCheckboxes { get; set; }

        /// <summary>
        /// The columns of the view; GetSorting reads SortOrder, GroupIndex and SortIndex from
        /// these.
        /// </summary>
        public List<ListViewSettingsProperty> Properties { get; } = new List<ListViewSettingsProperty>();
        public List<ListViewSettingsBand> Bands { get; } = new List<ListViewSettingsBand>();
        public List<ListViewSummary> Summaries { get; } = new List<ListViewSummary>();
        public List<ListViewSummary> GroupSummaries { get; } = new List<ListViewSummary>();

        /// <summary>
        /// Holds any subclass of FormatConditionBase, so a reader must check the concrete type to
        /// reach its format.
        /// </summary>
        public List<FormatConditionBase> FormatConditions { get; } = new List<FormatConditionBase>();

        public bool ShowRowNumbers { get; set; }

        // implementation
        public virtual IEnumerable<Tuple<CombinedEntityPropertyInfo, SortDirection>> GetSorting()
        {
            // Only columns with a sort order take part. Grouped columns (GroupIndex above -1) come
            // first, ordered by GroupIndex, then columns with GroupIndex exactly -1, ordered by
            // SortIndex; values below -1 match neither filter.
            var sorted = Properties
                        .Where(c => c.SortOrder != SortOrder.None)
                        .ToArray();
            // Example: A (GroupIndex 1), B (GroupIndex 0) and C (GroupIndex -1, SortIndex 0), all
            // sorted, give the order B, A, C.
            var list = new List<ListViewSettingsProperty>(sorted.Where(p => p.GroupIndex > -1).OrderBy(p => p.GroupIndex));
            list.AddRange(sorted.Where(p => p.GroupIndex == -1).OrderBy(p => p.SortIndex));
            // A calculated column has no property path, so a fictive CombinedEntityPropertyInfo
            // built from the column Id takes its place; ToSortDirection maps SortOrder to
            // SortDirection.
            return list
                        .Select(p => new Tuple<CombinedEntityPropertyInfo, SortDirection>(
                        (!p.IsCalculated ? p.PropertyInfo : CombinedEntityPropertyInfo.CreateFictiveCombinedEntityPropertyInfo(p.Id)),
                                p.SortOrder.ToSortDirection()));
        }
    }

    /// <summary>
    /// A named layout for an EntityType; a layout counts as predefined exactly when
    /// PredefinedViewer is set.
    /// </summary>
    public class ListViewSettings: IDalritorDependency
    {
        public EntityType EntityType { get; set; }

        public string Caption { get; set; }
        public string Name { get; set; }
        public bool UsedForAllChildTypes { get; set; }
        public string ChildTypes { get; set; }
        public bool IsDefault { get; set; }

        public ListView View { get; set; }
        public RepositoryViewer PredefinedViewer { get; set; }
        public bool IsPredefined => PredefinedViewer != null;

        /// <summary>
        /// The hash comes from Name alone and is 0 when Name is null, so Name should not change
        /// while the object is a key in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return Name?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Caption is used as the text, so a null Caption gives a null string.
        /// </summary>
        public override string ToString()
        {
            return Caption;
        }
    }

    /// <summary>
    /// Column band; ParentBandId refers to another band's Id, so bands can nest.
    /// </summary>
    public class ListViewSettingsBand
    {
        public string Id { get; set; }
        public string ParentBandId { get; set; }

        public int VisibleIndex { get; set; }
        public int GridRow { get; set; }
        public bool? AllowMoving { get; set; }
        public bool? AllowResizing { get; set; }
        public double MinWidth { get; set; }
        public double Width { get; set; }

        public string Header { get; set; }
    }

    /// <summary>
    /// One column. A column is either a property path (PropertyInfo with PropertyPathName) or
    /// calculated (CalcExpression with its result type), and IsCalculated decides which of the two
    /// GetSorting and GetPropertyType read.
    /// </summary>
    public class ListViewSettingsProperty
    {
        public string Id { get; set; }
        public int VisibleIndex { get; set; }
        public int GridRow { get; set; }
        public bool IsCalculated { get; set; }
        public string PropertyPathName { get; set; }
        public CombinedEntityPropertyInfo PropertyInfo { get; set; }
        /// <summary>
        /// The string and parsed forms of the expression and of its result type are stored side by
        /// side; this class does not derive one from the other.
        /// </summary>
        public string CalcExpressionString { get; set; }
        public Expression CalcExpression { get; set; }
        public string CalcExpressionResultTypeName { get; set; }
        public EntityType CalcExpressionResultType { get; set; }
        public string ParentBandId { get; set; }
        public bool? AllowMoving { get; set; }
        public bool? AllowResizing { get; set; }
        public bool FixedWidth { get; set; }
        public double MinWidth { get; set; }
        public double Width { get; set; }
        public FixStyle Fixed { get; set; }
        public bool? AllowBestFit { get; set; }
        public BestFitArea BestFitArea { get; set; }
        public BestFitMode BestFitMode { get; set; }
        public string Header { get; set; }
        /// <summary>
        /// In GetSorting, -1 marks an ungrouped column, and values from 0 up give the group order.
        /// </summary>
        public int GroupIndex { get; set; }
        public bool? AllowGrouping { get; set; }
        public ColumnGroupInterval GroupInterval { get; set; }
        public bool? AllowColumnFiltering { get; set; }
        public bool AllowAutoFilter { get; set; }
        public bool ImmediateUpdateAutoFilter { get; set; }
        public AutoFilterCondition AutoFilterCondition { get; set; }
        public FilterPopupMode FilterPopupMode { get; set; }
        public bool ImmediateUpdateColumnFilter { get; set; }
        public bool? AllowSorting { get; set; }
        public SortOrder SortOrder { get; set; }
        /// <summary>
        /// Orders the ungrouped sorted columns in GetSorting; it is not used for grouped ones.
        /// </summary>
        public int SortIndex { get; set; }
        public bool AllowCellMerge { get; set; }
        public bool AllowServerFiltering { get; set; }

        /// <summary>
        /// Header is used as the text, so a null Header gives a null string.
        /// </summary>
        public override string ToString()
        {
            return Header;
        }
    }

    public static class ListViewSettingsExtension
    {
        /// <summary>
        /// Reads PropertyInfo.PropertyType for path columns and CalcExpressionResultType for
        /// calculated ones, so PropertyInfo must be set on every non-calculated column.
        /// </summary>
        public static EntityType GetPropertyType(this ListViewSettingsProperty property)
        {
            return !property.IsCalculated ? property.PropertyInfo.PropertyType : property.CalcExpressionResultType;
        }
    }

    /// <summary>
    /// Представляет общие(итоговые) значения колонки грида.
    /// </summary>
    public class ListViewSummary
    {
        /// <summary>
        /// Наименование поля для модели отчета.
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Тип итоговой информации.
        /// </summary>
        public ListViewSummaryType SummaryType { get; set; }

        /// <summary>
        /// Формат строки.
        /// </summary>
        public string DisplayFormat { get; set; }

        /// <summary>
        /// Признак видимости.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Если указанно поле, то значение будет выведено в колонку с тем же именем, стиляж тби с применением групировки.
        /// </summary>
        public string ShowInColumn { get; set; }
        
        /// <summary>
        /// Если указанно поле, то значение будет выведено в колонку с тем же именем(и колонка этой не имеет группировки).
        /// </summary>
        public string ShowInGroupColumnFooter { get; set; }
    }
}
