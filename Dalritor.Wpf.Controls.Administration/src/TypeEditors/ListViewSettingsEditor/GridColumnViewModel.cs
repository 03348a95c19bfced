/*
 * Holds one grid column's editable settings: identity, position, calculation, header and field
 * binding, sizing, best fit, grouping, filtering, sorting, cell merge and server filtering. Each
 * field-backed property stores its value in a private field and writes it only through the base
 * class's SetPropertyValue, passing the property's own name. The class is also a leaf of a tree:
 * LinkedObject is the instance itself, Children is always empty, and Caption mirrors Header.
 * Properties marked Browsable(false) are hidden from property-grid editors and carry layout state.
 * The rest are shown under the category and display keys named in their attributes.
 */
#region using

using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DevExpress.Data;
using DevExpress.Mvvm;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.XtraGrid;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;
using System.Windows.Media;
using System.Windows;


#endregion

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public class GridColumnViewModel : DesignViewModelBase, IWpfTreeNode
    {
        #region construction

        /// <summary>
        /// The default interval of 200 is passed unchanged to the base constructor, and this
        /// constructor does nothing else, so every field starts at its declared initializer.
        /// </summary>
        public GridColumnViewModel(int intervalMs = 200) : base(intervalMs)
        {
        }

        #endregion

        #region IWpfTreeNode

        /// <summary>
        /// Returns the view model itself rather than a separate model, so tree code that asks a
        /// node for its object gets this column and can read or edit its settings directly.
        /// </summary>
        [Browsable(false)]
        public object LinkedObject => this;

        /// <summary>
        /// Only stored here; this class never sets it, so the code that builds the tree must assign
        /// the parent when it adds the column.
        /// </summary>
        [Browsable(false)]
        public ITreeNode ParentNode { get; set; }

        /// <summary>
        /// The column is a leaf: this always yields an empty sequence, and nothing in the class can
        /// add children.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<ITreeNode> Children => Enumerable.Empty<ITreeNode>();

        /// <summary>
        /// Derived from Children on each read, so it is false for every instance, and it would
        /// follow automatically if Children ever returned items.
        /// </summary>
        [Browsable(false)]
        public bool HasChildren => Children.Any();

        /// <summary>
        /// Like Icon below, this is a plain auto-property that bypasses SetPropertyValue, so
        /// replacing it after binding raises nothing from this class.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<BarItemViewModel> Commands { get; set; }

        [Browsable(false)]
        public ImageSource Icon { get; set; }

        /// <summary>
        /// Has no backing field and reads Header each time. Header's setter passes only the name
        /// Header to SetPropertyValue, so Caption gets no notification of its own from this class.
        /// </summary>
        [Browsable(false)]
        public string Caption => Header;

        #endregion

        #region fields

        /// <summary>
        /// Expansion state is kept for tree views, even though this node never has children to
        /// expand.
        /// </summary>
        private bool _isExpanded;
        [Browsable(false)]
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                SetPropertyValue(ref _isExpanded, value, nameof(IsExpanded));
            }
        }

        /// <summary>
        /// A hidden identity string with no default, so it stays null until assigned; nothing here
        /// checks it for uniqueness or emptiness.
        /// </summary>
        private string _id;
        [Browsable(false)]
        public string Id
        {
            get { return _id; }
            set
            {
                SetPropertyValue(ref _id, value, nameof(Id));
            }
        }

        /// <summary>
        /// Defaults to false, so a new column is not visible until its Visible flag is set
        /// explicitly.
        /// </summary>
        private bool _visible;
        [Browsable(false)]
        public bool Visible
        {
            get { return _visible; }
            set { 
                SetPropertyValue(ref _visible, value, nameof(Visible));
            }
        }

        /// <summary>
        /// Starts at -1, a value distinct from any non-negative position, so an index that was
        /// never assigned can be told apart from the first slot.
        /// </summary>
        private int _visibleIndex = -1;
        [Browsable(false)]
        public int VisibleIndex
        {
            get { return _visibleIndex; }
            set
            {
                SetPropertyValue(ref _visibleIndex, value, nameof(VisibleIndex));
            }
        }

        /// <summary>
        /// Defaults to 0; no range check is made, so any integer, negative ones included, is stored
        /// as given.
        /// </summary>
        private int _gridRow;
        [Browsable(false)]
        public int GridRow
        {
            get { return _gridRow; }
            set
            {
                SetPropertyValue(ref _gridRow, value, nameof(GridRow));
            }
        }

        /// <summary>
        /// Set independently of CalcExpression, CalcExpressionText and EditCalculatedColumnCommand;
        /// none of the setters here updates the others, so whoever marks a column as calculated
        /// must fill the related members too.
        /// </summary>
        private bool _isCalculated;
        [Browsable(false)]
        public bool IsCalculated
        {
            get { return _isCalculated; }
            set
            {
                SetPropertyValue(ref _isCalculated, value, nameof(IsCalculated));
            }
        }

        /// <summary>
        ///     Изчислим формулат
        /// </summary>
        [Browsable(false)]
        public Expression CalcExpression { get; set; }

        /// <summary>
        ///     Тип
        /// </summary>
        [Browsable(false)]
        public EntityType DataType { get; set; }

        /// <summary>
        ///     Команда за редакция на изчисленяемата колона
        /// </summary>
        [Browsable(false)]
        public ICommand EditCalculatedColumnCommand { get; set; }


        /// <summary>
        /// Hidden from editors and null by default; it is only stored, and no lookup against any
        /// band is made here.
        /// </summary>
        private string _parentBandId;
        /// <summary>
        ///     Идентификатор на родителския елемент
        /// </summary>
        [Browsable(false)]
        public string ParentBandId
        {
            get { return _parentBandId; }
            set
            {
                SetPropertyValue(ref _parentBandId, value, nameof(ParentBandId));
            }
        }

        /// <summary>
        /// Shown under the Display category, and it is the only source of Caption, so renaming the
        /// header also changes what the tree shows.
        /// </summary>
        private string _header;
        [LocalizedCategory("Display")]
        [LocalizedDisplayName("GridColumn_Header")]
        [LocalizedDescription("GridColumn_HeaderDescription")]
        public string Header
        {
            get { return _header; }
            set
            {
                SetPropertyValue(ref _header, value, nameof(Header));
            }
        }

        /// <summary>
        /// ReadOnly(true) only stops property-grid editing; the setter stays public, so code can
        /// still rebind the column to another field.
        /// </summary>
        private string _fieldName;
        /// <summary>
        ///     Името на полето от данни, към което се привързва колоната.
        /// </summary>
        [LocalizedCategory("Display")]
        [LocalizedDisplayName("GridColumn_FieldName")]
        [LocalizedDescription("GridColumn_FieldNameDescription")]
        [ReadOnly(true)]
        public string FieldName
        {
            get { return _fieldName; }
            set
            {
                SetPropertyValue(ref _fieldName, value, nameof(FieldName));
            }
        }

        /// <summary>
        /// The editable text is kept apart from the hidden CalcExpression object, and setting one
        /// never rewrites the other, so the two can differ until both are assigned.
        /// </summary>
        private string _calcExpressionText;
        /// <summary>
        ///     Име на изчислителната формула
        /// </summary>
        [LocalizedCategory("Display")]
        [LocalizedDisplayName("GridColumn_CalcExpressionText")]
        [LocalizedDescription("GridColumn_CalcExpressionTextDescription")]
        public string CalcExpressionText
        {
            get { return _calcExpressionText; }
            set
            {
                SetPropertyValue(ref _calcExpressionText, value, nameof(CalcExpressionText));
            }
        }

        /// <summary>
        /// Enum-typed fields such as this one have no initializer, so they start at their enum's
        /// zero value instead of an explicit choice.
        /// </summary>
        private DefaultBoolean _allowMoving;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_AllowMoving")]
        [LocalizedDescription("GridColumn_AllowMovingDescription")]
        public DefaultBoolean AllowMoving
        {
            get { return _allowMoving; }
            set
            {
                SetPropertyValue(ref _allowMoving, value, nameof(AllowMoving));
            }
        }

        /// <summary>
        /// Stored without any link to AllowMoving or FixedWidth; each flag is written and read on
        /// its own.
        /// </summary>
        private DefaultBoolean _allowResizing;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_AllowResizing")]
        [LocalizedDescription("GridColumn_AllowResizingDescription")]
        public DefaultBoolean AllowResizing
        {
            get { return _allowResizing; }
            set
            {
                SetPropertyValue(ref _allowResizing, value, nameof(AllowResizing));
            }
        }

        /// <summary>
        /// Defaults to false and is not checked against AllowResizing or Width here.
        /// </summary>
        private bool _fixedWidth;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_FixedWidth")]
        [LocalizedDescription("GridColumn_FixedWidthDescription")]
        public bool FixedWidth
        {
            get { return _fixedWidth; }
            set
            {
                SetPropertyValue(ref _fixedWidth, value, nameof(FixedWidth));
            }
        }

        /// <summary>
        /// Defaults to 5.0. The setter does not compare it with Width, so a minimum larger than the
        /// width, for example 200 against 120, is stored as is.
        /// </summary>
        private double _minWidth = 5.0;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_MinWidth")]
        [LocalizedDescription("GridColumn_MinWidthDescription")]
        public double MinWidth
        {
            get { return _minWidth; }
            set
            {
                SetPropertyValue(ref _minWidth, value, nameof(MinWidth));
            }
        }

        /// <summary>
        /// Defaults to 120.0 and accepts any double, zero or negative ones included, because
        /// SetPropertyValue is called with no bounds check.
        /// </summary>
        private double _width = 120.0;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_Width")]
        [LocalizedDescription("GridColumn_WidthDescription")]
        public double Width
        {
            get { return _width; }
            set
            {
                SetPropertyValue(ref _width, value, nameof(Width));
            }
        }

        /// <summary>
        /// A FixedStyle with no initializer, so it starts at that enum's zero value.
        /// </summary>
        private FixedStyle _fixed;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_Fixed")]
        [LocalizedDescription("GridColumn_FixedDescription")]
        public FixedStyle Fixed
        {
            get { return _fixed; }
            set
            {
                SetPropertyValue(ref _fixed, value, nameof(Fixed));
            }
        }

        /// <summary>
        /// The three best-fit settings are independent fields, and storing a BestFitArea or
        /// BestFitMode does not depend on the value of this flag.
        /// </summary>
        private DefaultBoolean _allowBestFit;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridColumn_AllowBestFit")]
        [LocalizedDescription("GridColumn_AllowBestFitDescription")]
        public DefaultBoolean AllowBestFit
        {
            get { return _allowBestFit; }
            set
            {
                SetPropertyValue(ref _allowBestFit, value, nameof(AllowBestFit));
            }
        }

        /// <summary>
        /// Its display and description keys use the GridView_ prefix, unlike most column settings,
        /// so the localized text comes from those entries.
        /// </summary>
        private BestFitArea _bestFitArea;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridView_BestFitArea")]
        [LocalizedDescription("GridView_BestFitAreaDescription")]
        public BestFitArea BestFitArea
        {
            get { return _bestFitArea; }
            set
            {
                SetPropertyValue(ref _bestFitArea, value, nameof(BestFitArea));
            }
        }

        /// <summary>
        /// Also uses GridView_ keys and starts at the enum's zero value.
        /// </summary>
        private BestFitMode _bestFitMode;
        [LocalizedCategory("Size")]
        [LocalizedDisplayName("GridView_BestFitMode")]
        [LocalizedDescription("GridView_BestFitModeDescription")]
        public BestFitMode BestFitMode
        {
            get { return _bestFitMode; }
            set
            {
                SetPropertyValue(ref _bestFitMode, value, nameof(BestFitMode));
            }
        }

        /// <summary>
        /// Hidden and defaulting to 0, whereas SortIndex and VisibleIndex default to -1, so a new
        /// column's group index is not set to the -1 used for those two.
        /// </summary>
        private int _groupIndex;
        [Browsable(false)]
        public int GroupIndex
        {
            get { return _groupIndex; }
            set
            {
                SetPropertyValue(ref _groupIndex, value, nameof(GroupIndex));
            }
        }

        /// <summary>
        /// Grouping settings shown under the CategoryGrouping key; nothing here ties AllowGrouping
        /// to GroupIndex or GroupInterval.
        /// </summary>
        private DefaultBoolean _allowGrouping;
        [LocalizedCategory("CategoryGrouping")]
        [LocalizedDisplayName("GridColumn_AllowGrouping")]
        [LocalizedDescription("GridColumn_AllowGroupingDescription")]
        public DefaultBoolean AllowGrouping
        {
            get { return _allowGrouping; }
            set
            {
                SetPropertyValue(ref _allowGrouping, value, nameof(AllowGrouping));
            }
        }

        /// <summary>
        /// Starts at the ColumnGroupInterval zero value and is stored whatever AllowGrouping holds.
        /// </summary>
        private ColumnGroupInterval _groupInterval;
        [LocalizedCategory("CategoryGrouping")]
        [LocalizedDisplayName("GridColumn_GroupInterval")]
        [LocalizedDescription("GridColumn_GroupIntervalDescription")]
        public ColumnGroupInterval GroupInterval
        {
            get { return _groupInterval; }
            set
            {
                SetPropertyValue(ref _groupInterval, value, nameof(GroupInterval));
            }
        }

        /// <summary>
        /// The filtering group mixes DefaultBoolean and bool values; this one has no initializer,
        /// while the bool filter flags below start as true.
        /// </summary>
        private DefaultBoolean _allowColumnFiltering;
        [LocalizedCategory("Filtering")]
        [LocalizedDisplayName("GridColumn_AllowColumnFiltering")]
        [LocalizedDescription("GridColumn_AllowColumnFilteringDescription")]
        public DefaultBoolean AllowColumnFiltering
        {
            get { return _allowColumnFiltering; }
            set
            {
                SetPropertyValue(ref _allowColumnFiltering, value, nameof(AllowColumnFiltering));
            }
        }

        /// <summary>
        /// Defaults to true, so the automatic filter is allowed on a new column until it is turned
        /// off.
        /// </summary>
        private bool _allowAutoFilter = true;
        [LocalizedCategory("Filtering")]
        [LocalizedDisplayName("GridColumn_AllowAutoFilter")]
        [LocalizedDescription("GridColumn_AllowAutoFilterDescription")]
        public bool AllowAutoFilter
        {
            get { return _allowAutoFilter; }
            set
            {
                SetPropertyValue(ref _allowAutoFilter, value, nameof(AllowAutoFilter));
            }
        }

        /// <summary>
        /// Defaults to true and is stored regardless of AllowAutoFilter.
        /// </summary>
        private bool _immediateUpdateAutoFilter = true;
        [LocalizedCategory("Filtering")]
        [LocalizedDisplayName("GridColumn_ImmediateUpdateAutoFilter")]
        [LocalizedDescription("GridColumn_ImmediateUpdateAutoFilterDescription")]
        public bool ImmediateUpdateAutoFilter
        {
            get { return _immediateUpdateAutoFilter; }
            set
            {
                SetPropertyValue(ref _immediateUpdateAutoFilter, value, nameof(ImmediateUpdateAutoFilter));
            }
        }


        /// <summary>
        /// Starts at the AutoFilterCondition zero value.
        /// </summary>
        private AutoFilterCondition _autoFilterCondition;
        [LocalizedCategory("Filtering")]
        [LocalizedDisplayName("GridColumn_AutoFilterCondition")]
        [LocalizedDescription("GridColumn_AutoFilterConditionDescription")]
        public AutoFilterCondition AutoFilterCondition
        {
            get { return _autoFilterCondition; }
            set
            {
                SetPropertyValue(ref _autoFilterCondition, value, nameof(AutoFilterCondition));
            }
        }

        /// <summary>
        /// Starts at the FilterPopupMode zero value and is not linked to AllowColumnFiltering.
        /// </summary>
        private FilterPopupMode _filterPopupMode;
        [LocalizedCategory("Filtering")]
        [LocalizedDisplayName("GridColumn_FilterPopupMode")]
        [LocalizedDescription("GridColumn_FilterPopupModeDescription")]
        public FilterPopupMode FilterPopupMode
        {
            get { return _filterPopupMode; }
            set
            {
                SetPropertyValue(ref _filterPopupMode, value, nameof(FilterPopupMode));
            }
        }

        /// <summary>
        /// Defaults to true, like the auto-filter counterpart above.
        /// </summary>
        private bool _immediateUpdateColumnFilter = true;
        [LocalizedCategory("Filtering")]
        [LocalizedDisplayName("GridColumn_ImmediateUpdateColumnFilter")]
        [LocalizedDescription("GridColumn_ImmediateUpdateColumnFilterDescription")]
        public bool ImmediateUpdateColumnFilter
        {
            get { return _immediateUpdateColumnFilter; }
            set
            {
                SetPropertyValue(ref _immediateUpdateColumnFilter, value, nameof(ImmediateUpdateColumnFilter));
            }
        }

        /// <summary>
        /// Shown for editing, while the actual sort state is held in the hidden SortOrder and
        /// SortIndex below.
        /// </summary>
        private DefaultBoolean _allowSorting;
        [LocalizedCategory("Sorting")]
        [LocalizedDisplayName("GridColumn_AllowSorting")]
        [LocalizedDescription("GridColumn_AllowSortingDescription")]
        public DefaultBoolean AllowSorting
        {
            get { return _allowSorting; }
            set
            {
                SetPropertyValue(ref _allowSorting, value, nameof(AllowSorting));
            }
        }

        /// <summary>
        /// Hidden, and starts at the ColumnSortOrder zero value.
        /// </summary>
        private ColumnSortOrder _sortOrder;
        [Browsable(false)]
        public ColumnSortOrder SortOrder
        {
            get { return _sortOrder; }
            set
            {
                SetPropertyValue(ref _sortOrder, value, nameof(SortOrder));
            }
        }

        /// <summary>
        /// Starts at -1, a value distinct from any non-negative position, so a column that was
        /// never placed in the sort sequence can be recognised; no range check is made.
        /// </summary>
        private int _sortIndex = -1;
        [Browsable(false)]
        public int SortIndex
        {
            get { return _sortIndex; }
            set
            {
                SetPropertyValue(ref _sortIndex, value, nameof(SortIndex));
            }
        }

        /// <summary>
        /// A plain bool, so unlike the DefaultBoolean settings it has no third value, and it
        /// defaults to false.
        /// </summary>
        private bool _allowCellMerge;
        [LocalizedCategory("CategoryOther")]
        [LocalizedDisplayName("GridView_AllowCellMerge")]
        [LocalizedDescription("GridView_AllowCellMergeDescription")]
        public bool AllowCellMerge
        {
            get { return _allowCellMerge; }
            set
            {
                SetPropertyValue(ref _allowCellMerge, value, nameof(AllowCellMerge));
            }
        }

        /// <summary>
        /// Defaults to true, so a new column takes part in server filtering until this is switched
        /// off.
        /// </summary>
        private bool _allowServerFiltering = true;
        /// <summary>
        ///     Дали тази колона участва в отсружаната филтрация или не
        /// </summary>
        [LocalizedCategory("CategoryOther")]
        [LocalizedDisplayName("GridColumn_AllowServerFiltering")]
        [LocalizedDescription("GridColumn_AllowServerFilteringDescription")]
        public bool AllowServerFiltering
        {
            get { return _allowServerFiltering; }
            set
            {
                SetPropertyValue(ref _allowServerFiltering, value, nameof(AllowServerFiltering));
            }
        }

        /// <summary>
        /// A hidden flag, true by default. Nothing in this class reads it or changes it when
        /// AllowServerFiltering changes, so any code that hides that option must set it itself.
        /// </summary>
        private bool _allowServerFilteringIsVisible = true;
        [Browsable(false)]
        public bool AllowServerFilteringIsVisible
        {
            get { return _allowServerFilteringIsVisible; }
            set
            {
                SetPropertyValue(ref _allowServerFilteringIsVisible, value, nameof(AllowServerFilteringIsVisible));
            }
        }

        #endregion        
    }
}
