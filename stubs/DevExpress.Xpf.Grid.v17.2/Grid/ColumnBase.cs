// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.ColumnBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Data;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.XtraGrid;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A column of a data control: its field, binding, header, editor settings, sort, group and
    /// filter settings. The owning control reads FieldName, Binding, SortOrder, SortIndex,
    /// GroupIndex and UnboundType when it sorts, groups and gets cell values.
    /// </summary>
    public abstract class ColumnBase : BaseColumn
    {
        /// <summary>
        /// Keeps a column's field, binding, templates, editor, sort, unbound and filter settings as
        /// dependency properties. Changing FieldName, SortOrder, SortIndex, SortMode or
        /// UnboundType, or setting Binding, calls InvalidateData on OwnerControl, and does nothing
        /// while OwnerControl is null; the other properties only store their values.
        /// ActualAllowSorting uses the column's own AllowSorting when that is True or False.
        /// Otherwise it uses the view's setting, and is true when there is no view: AllowSorting
        /// Default with no OwnerControl gives true.
        /// </summary>
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(ColumnBase), new PropertyMetadata(string.Empty, OnDataPropertyChanged));

        public static readonly DependencyProperty HeaderTemplateProperty =
            DependencyProperty.Register(nameof(HeaderTemplate), typeof(DataTemplate), typeof(ColumnBase));

        public static readonly DependencyProperty CellTemplateProperty =
            DependencyProperty.Register(nameof(CellTemplate), typeof(DataTemplate), typeof(ColumnBase));

        public static readonly DependencyProperty EditSettingsProperty =
            DependencyProperty.Register(nameof(EditSettings), typeof(BaseEditSettings), typeof(ColumnBase));

        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register(nameof(ReadOnly), typeof(bool), typeof(ColumnBase));

        public static readonly DependencyProperty AllowEditingProperty =
            DependencyProperty.Register(nameof(AllowEditing), typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));

        public static readonly DependencyProperty AllowSortingProperty =
            DependencyProperty.Register(nameof(AllowSorting), typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));

        public static readonly DependencyProperty AllowColumnFilteringProperty =
            DependencyProperty.Register(nameof(AllowColumnFiltering), typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));

        public static readonly DependencyProperty AllowBestFitProperty =
            DependencyProperty.Register(nameof(AllowBestFit), typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));

        public static readonly DependencyProperty BestFitAreaProperty =
            DependencyProperty.Register(nameof(BestFitArea), typeof(BestFitArea), typeof(ColumnBase), new PropertyMetadata(BestFitArea.None));

        public static readonly DependencyProperty BestFitModeProperty =
            DependencyProperty.Register(nameof(BestFitMode), typeof(BestFitMode), typeof(ColumnBase), new PropertyMetadata(BestFitMode.Default));

        public static readonly DependencyProperty SortOrderProperty =
            DependencyProperty.Register(nameof(SortOrder), typeof(ColumnSortOrder), typeof(ColumnBase), new PropertyMetadata(ColumnSortOrder.None, OnDataPropertyChanged));

        public static readonly DependencyProperty SortIndexProperty =
            DependencyProperty.Register(nameof(SortIndex), typeof(int), typeof(ColumnBase), new PropertyMetadata(-1, OnDataPropertyChanged));

        public static readonly DependencyProperty SortModeProperty =
            DependencyProperty.Register(nameof(SortMode), typeof(ColumnSortMode), typeof(ColumnBase), new PropertyMetadata(ColumnSortMode.Value, OnDataPropertyChanged));

        public static readonly DependencyProperty UnboundTypeProperty =
            DependencyProperty.Register(nameof(UnboundType), typeof(UnboundColumnType), typeof(ColumnBase), new PropertyMetadata(UnboundColumnType.Bound, OnDataPropertyChanged));

        public static readonly DependencyProperty UnboundExpressionProperty =
            DependencyProperty.Register(nameof(UnboundExpression), typeof(string), typeof(ColumnBase), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty AllowAutoFilterProperty =
            DependencyProperty.Register(nameof(AllowAutoFilter), typeof(bool), typeof(ColumnBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ImmediateUpdateAutoFilterProperty =
            DependencyProperty.Register(nameof(ImmediateUpdateAutoFilter), typeof(bool), typeof(ColumnBase), new PropertyMetadata(true));

        public static readonly DependencyProperty AutoFilterConditionProperty =
            DependencyProperty.Register(nameof(AutoFilterCondition), typeof(AutoFilterCondition), typeof(ColumnBase), new PropertyMetadata(AutoFilterCondition.Default));

        public static readonly DependencyProperty FilterPopupModeProperty =
            DependencyProperty.Register(nameof(FilterPopupMode), typeof(FilterPopupMode), typeof(ColumnBase), new PropertyMetadata(FilterPopupMode.Default));

        public static readonly DependencyProperty ImmediateUpdateColumnFilterProperty =
            DependencyProperty.Register(nameof(ImmediateUpdateColumnFilter), typeof(bool), typeof(ColumnBase), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowCellMergeProperty =
            DependencyProperty.Register(nameof(AllowCellMerge), typeof(bool?), typeof(ColumnBase));

        private Binding _binding;

        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        /// <summary>The binding that gives the cell value (used instead of FieldName when set).</summary>
        public Binding Binding
        {
            get { return _binding; }
            set
            {
                _binding = value;
                OnDataChanged();
            }
        }

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)GetValue(CellTemplateProperty); }
            set { SetValue(CellTemplateProperty, value); }
        }

        public BaseEditSettings EditSettings
        {
            get { return (BaseEditSettings)GetValue(EditSettingsProperty); }
            set { SetValue(EditSettingsProperty, value); }
        }

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public DefaultBoolean AllowEditing
        {
            get { return (DefaultBoolean)GetValue(AllowEditingProperty); }
            set { SetValue(AllowEditingProperty, value); }
        }

        public DefaultBoolean AllowSorting
        {
            get { return (DefaultBoolean)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }

        /// <summary>Whether the column can be sorted: its own setting, else the view's.</summary>
        public bool ActualAllowSorting
        {
            get
            {
                if (AllowSorting != DefaultBoolean.Default)
                {
                    return AllowSorting == DefaultBoolean.True;
                }

                var view = OwnerControl?.View;
                return view == null || view.AllowSorting;
            }
        }

        public DefaultBoolean AllowColumnFiltering
        {
            get { return (DefaultBoolean)GetValue(AllowColumnFilteringProperty); }
            set { SetValue(AllowColumnFilteringProperty, value); }
        }

        public DefaultBoolean AllowBestFit
        {
            get { return (DefaultBoolean)GetValue(AllowBestFitProperty); }
            set { SetValue(AllowBestFitProperty, value); }
        }

        public BestFitArea BestFitArea
        {
            get { return (BestFitArea)GetValue(BestFitAreaProperty); }
            set { SetValue(BestFitAreaProperty, value); }
        }

        public BestFitMode BestFitMode
        {
            get { return (BestFitMode)GetValue(BestFitModeProperty); }
            set { SetValue(BestFitModeProperty, value); }
        }

        public ColumnSortOrder SortOrder
        {
            get { return (ColumnSortOrder)GetValue(SortOrderProperty); }
            set { SetValue(SortOrderProperty, value); }
        }

        public int SortIndex
        {
            get { return (int)GetValue(SortIndexProperty); }
            set { SetValue(SortIndexProperty, value); }
        }

        public ColumnSortMode SortMode
        {
            get { return (ColumnSortMode)GetValue(SortModeProperty); }
            set { SetValue(SortModeProperty, value); }
        }

        public UnboundColumnType UnboundType
        {
            get { return (UnboundColumnType)GetValue(UnboundTypeProperty); }
            set { SetValue(UnboundTypeProperty, value); }
        }

        public string UnboundExpression
        {
            get { return (string)GetValue(UnboundExpressionProperty); }
            set { SetValue(UnboundExpressionProperty, value); }
        }

        public bool AllowAutoFilter
        {
            get { return (bool)GetValue(AllowAutoFilterProperty); }
            set { SetValue(AllowAutoFilterProperty, value); }
        }

        public bool ImmediateUpdateAutoFilter
        {
            get { return (bool)GetValue(ImmediateUpdateAutoFilterProperty); }
            set { SetValue(ImmediateUpdateAutoFilterProperty, value); }
        }

        public AutoFilterCondition AutoFilterCondition
        {
            get { return (AutoFilterCondition)GetValue(AutoFilterConditionProperty); }
            set { SetValue(AutoFilterConditionProperty, value); }
        }

        public FilterPopupMode FilterPopupMode
        {
            get { return (FilterPopupMode)GetValue(FilterPopupModeProperty); }
            set { SetValue(FilterPopupModeProperty, value); }
        }

        public bool ImmediateUpdateColumnFilter
        {
            get { return (bool)GetValue(ImmediateUpdateColumnFilterProperty); }
            set { SetValue(ImmediateUpdateColumnFilterProperty, value); }
        }

        public bool? AllowCellMerge
        {
            get { return (bool?)GetValue(AllowCellMergeProperty); }
            set { SetValue(AllowCellMergeProperty, value); }
        }

        /// <summary>The view of the column's data control.</summary>
        public DataViewBase View
        {
            get { return OwnerControl?.View; }
        }

        /// <summary>The data control that the column belongs to.</summary>
        public DataControlBase OwnerControl { get; internal set; }

        internal void OnDataChanged()
        {
            OwnerControl?.InvalidateData();
        }

        private static void OnDataPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColumnBase)d).OnDataChanged();
        }
    }
}
