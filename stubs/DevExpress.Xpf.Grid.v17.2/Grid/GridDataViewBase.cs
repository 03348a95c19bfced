// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.GridDataViewBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A view of rows in columns (tables and tree lists): sizes, bands, format conditions.</summary>
    public abstract class GridDataViewBase : DataViewBase
    {
        public static readonly DependencyProperty AllowResizingProperty =
            DependencyProperty.Register(nameof(AllowResizing), typeof(bool), typeof(GridDataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty AutoWidthProperty =
            DependencyProperty.Register(nameof(AutoWidth), typeof(bool), typeof(GridDataViewBase));

        public static readonly DependencyProperty AllowBestFitProperty =
            DependencyProperty.Register(nameof(AllowBestFit), typeof(bool), typeof(GridDataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty BestFitAreaProperty =
            DependencyProperty.Register(nameof(BestFitArea), typeof(BestFitArea), typeof(GridDataViewBase), new PropertyMetadata(BestFitArea.All));

        public static readonly DependencyProperty BestFitModeProperty =
            DependencyProperty.Register(nameof(BestFitMode), typeof(BestFitMode), typeof(GridDataViewBase), new PropertyMetadata(BestFitMode.Default));

        public static readonly DependencyProperty BestFitMaxRowCountProperty =
            DependencyProperty.Register(nameof(BestFitMaxRowCount), typeof(int), typeof(GridDataViewBase), new PropertyMetadata(-1));

        public static readonly DependencyProperty AllowChangeColumnParentProperty =
            DependencyProperty.Register(nameof(AllowChangeColumnParent), typeof(bool), typeof(GridDataViewBase));

        public static readonly DependencyProperty AllowChangeBandParentProperty =
            DependencyProperty.Register(nameof(AllowChangeBandParent), typeof(bool), typeof(GridDataViewBase));

        public static readonly DependencyProperty AllowBandMovingProperty =
            DependencyProperty.Register(nameof(AllowBandMoving), typeof(bool), typeof(GridDataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowBandResizingProperty =
            DependencyProperty.Register(nameof(AllowBandResizing), typeof(bool), typeof(GridDataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowBandsPanelProperty =
            DependencyProperty.Register(nameof(ShowBandsPanel), typeof(bool), typeof(GridDataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowAutoFilterRowProperty =
            DependencyProperty.Register(nameof(ShowAutoFilterRow), typeof(bool), typeof(GridDataViewBase));

        public static readonly DependencyProperty AllowConditionalFormattingMenuProperty =
            DependencyProperty.Register(nameof(AllowConditionalFormattingMenu), typeof(bool), typeof(GridDataViewBase));

        public static readonly DependencyProperty AllowConditionalFormattingManagerProperty =
            DependencyProperty.Register(nameof(AllowConditionalFormattingManager), typeof(bool), typeof(GridDataViewBase));

        public static readonly DependencyProperty ShowDataNavigatorProperty =
            DependencyProperty.Register(nameof(ShowDataNavigator), typeof(bool), typeof(GridDataViewBase));

        public static readonly DependencyProperty ShowIndicatorProperty =
            DependencyProperty.Register(nameof(ShowIndicator), typeof(bool), typeof(GridDataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty DataRowTemplateProperty =
            DependencyProperty.Register(nameof(DataRowTemplate), typeof(DataTemplate), typeof(GridDataViewBase));

        public static readonly DependencyProperty ShowBandsInCustomizationFormProperty =
            DependencyProperty.Register(nameof(ShowBandsInCustomizationForm), typeof(bool), typeof(GridDataViewBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowGroupFootersProperty =
            DependencyProperty.Register(nameof(ShowGroupFooters), typeof(bool), typeof(GridDataViewBase));

        public GridDataViewBase()
        {
            FormatConditions = new FormatConditionCollection();
        }

        public FormatConditionCollection FormatConditions { get; }

        public bool AllowResizing
        {
            get { return (bool)GetValue(AllowResizingProperty); }
            set { SetValue(AllowResizingProperty, value); }
        }

        public bool AutoWidth
        {
            get { return (bool)GetValue(AutoWidthProperty); }
            set { SetValue(AutoWidthProperty, value); }
        }

        public bool AllowBestFit
        {
            get { return (bool)GetValue(AllowBestFitProperty); }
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

        public int BestFitMaxRowCount
        {
            get { return (int)GetValue(BestFitMaxRowCountProperty); }
            set { SetValue(BestFitMaxRowCountProperty, value); }
        }

        public bool AllowChangeColumnParent
        {
            get { return (bool)GetValue(AllowChangeColumnParentProperty); }
            set { SetValue(AllowChangeColumnParentProperty, value); }
        }

        public bool AllowChangeBandParent
        {
            get { return (bool)GetValue(AllowChangeBandParentProperty); }
            set { SetValue(AllowChangeBandParentProperty, value); }
        }

        public bool AllowBandMoving
        {
            get { return (bool)GetValue(AllowBandMovingProperty); }
            set { SetValue(AllowBandMovingProperty, value); }
        }

        public bool AllowBandResizing
        {
            get { return (bool)GetValue(AllowBandResizingProperty); }
            set { SetValue(AllowBandResizingProperty, value); }
        }

        public bool ShowBandsPanel
        {
            get { return (bool)GetValue(ShowBandsPanelProperty); }
            set { SetValue(ShowBandsPanelProperty, value); }
        }

        public bool ShowAutoFilterRow
        {
            get { return (bool)GetValue(ShowAutoFilterRowProperty); }
            set { SetValue(ShowAutoFilterRowProperty, value); }
        }

        public bool AllowConditionalFormattingMenu
        {
            get { return (bool)GetValue(AllowConditionalFormattingMenuProperty); }
            set { SetValue(AllowConditionalFormattingMenuProperty, value); }
        }

        public bool AllowConditionalFormattingManager
        {
            get { return (bool)GetValue(AllowConditionalFormattingManagerProperty); }
            set { SetValue(AllowConditionalFormattingManagerProperty, value); }
        }

        public bool ShowDataNavigator
        {
            get { return (bool)GetValue(ShowDataNavigatorProperty); }
            set { SetValue(ShowDataNavigatorProperty, value); }
        }

        public bool ShowIndicator
        {
            get { return (bool)GetValue(ShowIndicatorProperty); }
            set { SetValue(ShowIndicatorProperty, value); }
        }

        public DataTemplate DataRowTemplate
        {
            get { return (DataTemplate)GetValue(DataRowTemplateProperty); }
            set { SetValue(DataRowTemplateProperty, value); }
        }

        public bool ShowBandsInCustomizationForm
        {
            get { return (bool)GetValue(ShowBandsInCustomizationFormProperty); }
            set { SetValue(ShowBandsInCustomizationFormProperty, value); }
        }

        public bool ShowGroupFooters
        {
            get { return (bool)GetValue(ShowGroupFootersProperty); }
            set { SetValue(ShowGroupFootersProperty, value); }
        }

        /// <summary>Sizes the columns to their content (nothing is measured here: no cells are drawn).</summary>
        public void BestFitColumns()
        {
        }
    }
}
