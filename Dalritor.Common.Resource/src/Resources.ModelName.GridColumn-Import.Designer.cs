namespace Dalritor.Common.Resource.Properties {
    public partial class Resources {
        
        public static string ModelName_GridColumn_MinWidthDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_MinWidthDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridColumn_Width {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_Width", resourceCulture);
            }
        }
        
        public static string ModelName_GridColumn_WidthDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_WidthDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowBandMoving {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowBandMoving", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowBandMovingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowBandMovingDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowBandResizing {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowBandResizing", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowBandResizingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowBandResizingDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowBestFit {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowBestFit", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowBestFitDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowBestFitDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowCellMerge {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowCellMerge", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowCellMergeDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowCellMergeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowChangeBandParent {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowChangeBandParent", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowChangeBandParentDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowChangeBandParentDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowChangeColumnParent {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowChangeColumnParent", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowChangeColumnParentDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowChangeColumnParentDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowColumnFiltering {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowColumnFiltering", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowColumnFilteringDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowColumnFilteringDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowColumnMoving {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowColumnMoving", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowColumnMovingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowColumnMovingDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowConditionalFormattingManager {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowConditionalFormattingManager", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowConditionalFormattingManagerDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowConditionalFormattingManagerDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowConditionalFormattingMenu {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowConditionalFormattingMenu", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowConditionalFormattingMenuDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowConditionalFormattingMenuDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowFilterEditor {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowFilterEditor", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowFilterEditorDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowFilterEditorDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowFixedGroups {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowFixedGroups", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowFixedGroupsDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowFixedGroupsDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowGrouping {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowGrouping", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowGroupingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowGroupingDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowMoveColumnToDropArea {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowMoveColumnToDropArea", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowMoveColumnToDropAreaDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowMoveColumnToDropAreaDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowPartialGrouping {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowPartialGrouping", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowPartialGroupingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowPartialGroupingDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowSorting {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowSorting", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AllowSortingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AllowSortingDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ApplyBestFit {
            get {
                return ResourceManager.GetString("ModelName_GridView_ApplyBestFit", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ApplyBestFitDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ApplyBestFitDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AutoWidth {
            get {
                return ResourceManager.GetString("ModelName_GridView_AutoWidth", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_AutoWidthDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_AutoWidthDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_BestFitArea {
            get {
                return ResourceManager.GetString("ModelName_GridView_BestFitArea", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_BestFitAreaDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_BestFitAreaDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_BestFitMode {
            get {
                return ResourceManager.GetString("ModelName_GridView_BestFitMode", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_BestFitModeDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_BestFitModeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_Caption {
            get {
                return ResourceManager.GetString("ModelName_GridView_Caption", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_CaptionDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_CaptionDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_EntityTypeName {
            get {
                return ResourceManager.GetString("ModelName_GridView_EntityTypeName", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_EntityTypeNameDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_EntityTypeNameDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ExpandNodesOnFiltering {
            get {
                return ResourceManager.GetString("ModelName_GridView_ExpandNodesOnFiltering", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ExpandNodesOnFilteringDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ExpandNodesOnFilteringDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_FilterMode {
            get {
                return ResourceManager.GetString("ModelName_GridView_FilterMode", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_FilterModeDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_FilterModeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_FilterText {
            get {
                return ResourceManager.GetString("ModelName_GridView_FilterText", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_FilterTextDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_FilterTextDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_GroupSummaryDisplayMode {
            get {
                return ResourceManager.GetString("ModelName_GridView_GroupSummaryDisplayMode", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_GroupSummaryDisplayModeDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_GroupSummaryDisplayModeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_MaxRowNumber {
            get {
                return ResourceManager.GetString("ModelName_GridView_MaxRowNumber", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_MaxRowNumberDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_MaxRowNumberDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ParentField {
            get {
                return ResourceManager.GetString("ModelName_GridView_ParentField", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ParentFieldDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ParentFieldDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_SearchPanelFindMode {
            get {
                return ResourceManager.GetString("ModelName_GridView_SearchPanelFindMode", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_SearchPanelFindModeDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_SearchPanelFindModeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowAutoFilterRow {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowAutoFilterRow", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowAutoFilterRowDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowAutoFilterRowDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowBandsPanel {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowBandsPanel", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowBandsPanelDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowBandsPanelDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowCheckboxes {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowCheckboxes", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowCheckboxesDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowCheckboxesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowChildTypes {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowChildTypes", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowChildTypesDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowChildTypesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowColumnHeaders {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowColumnHeaders", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowColumnHeadersDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowColumnHeadersDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowDataNavigator {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowDataNavigator", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowDataNavigatorDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowDataNavigatorDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowFilterPanelMode {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowFilterPanelMode", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowFilterPanelModeDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowFilterPanelModeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowFixedTotalSummary {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowFixedTotalSummary", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowFixedTotalSummaryDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowFixedTotalSummaryDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowGroupedColumns {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowGroupedColumns", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowGroupedColumnsDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowGroupedColumnsDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowGroupFooters {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowGroupFooters", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowGroupFootersDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowGroupFootersDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowGroupPanel {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowGroupPanel", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowGroupPanelDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowGroupPanelDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowNodeImages {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowNodeImages", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowNodeImagesDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowNodeImagesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowRowNumbers {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowRowNumbers", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowRowNumbersDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowRowNumbersDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowSearchPanelMode {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowSearchPanelMode", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowSearchPanelModeDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowSearchPanelModeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowSpecificChildTypes {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowSpecificChildTypes", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowSpecificChildTypesDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowSpecificChildTypesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowTotalSummary {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowTotalSummary", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ShowTotalSummaryDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ShowTotalSummaryDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_SortOrder {
            get {
                return ResourceManager.GetString("ModelName_GridView_SortOrder", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_SortOrderDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_SortOrderDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_UseForAllChildTypes {
            get {
                return ResourceManager.GetString("ModelName_GridView_UseForAllChildTypes", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_UseForAllChildTypesDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_UseForAllChildTypesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_UseForChildTypes {
            get {
                return ResourceManager.GetString("ModelName_GridView_UseForChildTypes", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_UseForChildTypesDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_UseForChildTypesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridView_ViewDescription {
            get {
                return ResourceManager.GetString("ModelName_GridView_ViewDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridViewDescription {
            get {
                return ResourceManager.GetString("ModelName_GridViewDescription", resourceCulture);
            }
        }
        
        public static string ModelName_GridViewDisplayName {
            get {
                return ResourceManager.GetString("ModelName_GridViewDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_GroupByObjects {
            get {
                return ResourceManager.GetString("ModelName_GroupByObjects", resourceCulture);
            }
        }
        
        public static string ModelName_GroupByTargetAndHeader {
            get {
                return ResourceManager.GetString("ModelName_GroupByTargetAndHeader", resourceCulture);
            }
        }
        
        public static string ModelName_GroupByTypes {
            get {
                return ResourceManager.GetString("ModelName_GroupByTypes", resourceCulture);
            }
        }
        
        public static string ModelName_Hatch {
            get {
                return ResourceManager.GetString("ModelName_Hatch", resourceCulture);
            }
        }
        
        public static string ModelName_HatchDescription {
            get {
                return ResourceManager.GetString("ModelName_HatchDescription", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleBackwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleBackwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleCross {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleCross", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDarkDownwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDarkDownwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDarkHorizontal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDarkHorizontal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDarkUpwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDarkUpwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDarkVertical {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDarkVertical", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDashedDownwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDashedDownwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDashedHorizontal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDashedHorizontal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDashedUpwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDashedUpwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDashedVertical {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDashedVertical", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDiagonalBrick {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDiagonalBrick", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDiagonalCross {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDiagonalCross", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDivot {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDivot", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDottedDiamond {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDottedDiamond", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleDottedGrid {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleDottedGrid", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleForwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleForwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleHorizontal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleHorizontal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleHorizontalBrick {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleHorizontalBrick", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleLargeCheckerBoard {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleLargeCheckerBoard", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleLargeConfetti {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleLargeConfetti", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleLargeGrid {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleLargeGrid", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleLightDownwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleLightDownwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleLightHorizontal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleLightHorizontal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleLightUpwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleLightUpwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleLightVertical {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleLightVertical", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleNarrowHorizontal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleNarrowHorizontal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleNarrowVertical {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleNarrowVertical", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleOutlinedDiamond {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleOutlinedDiamond", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStylePercent05 {
            get {
                return ResourceManager.GetString("ModelName_HatchStylePercent05", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStylePercent10 {
            get {
                return ResourceManager.GetString("ModelName_HatchStylePercent10", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStylePlaid {
            get {
                return ResourceManager.GetString("ModelName_HatchStylePlaid", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleShingle {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleShingle", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleSmallCheckerBoard {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleSmallCheckerBoard", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleSmallConfetti {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleSmallConfetti", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleSmallGrid {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleSmallGrid", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleSolidDiamond {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleSolidDiamond", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleSphere {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleSphere", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleTrellis {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleTrellis", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleVertical {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleVertical", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleWave {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleWave", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleWeave {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleWeave", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleWideDownwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleWideDownwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleWideUpwardDiagonal {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleWideUpwardDiagonal", resourceCulture);
            }
        }
        
        public static string ModelName_HatchStyleZigZag {
            get {
                return ResourceManager.GetString("ModelName_HatchStyleZigZag", resourceCulture);
            }
        }
        
        public static string ModelName_HideIfEmptyDescription {
            get {
                return ResourceManager.GetString("ModelName_HideIfEmptyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_HideIfEmptyDisplayName {
            get {
                return ResourceManager.GetString("ModelName_HideIfEmptyDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_HTML {
            get {
                return ResourceManager.GetString("ModelName_HTML", resourceCulture);
            }
        }
        
        public static string ModelName_Icon {
            get {
                return ResourceManager.GetString("ModelName_Icon", resourceCulture);
            }
        }
        
        public static string ModelName_ImageDescription {
            get {
                return ResourceManager.GetString("ModelName_ImageDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ImageDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ImageDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_ImageMetaDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ImageMetaDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_Import_NeedExport {
            get {
                return ResourceManager.GetString("ModelName_Import_NeedExport", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableColumnType {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableColumnType", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableColumnType_Data {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableColumnType_Data", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableColumnType_Empty {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableColumnType_Empty", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableColumnType_Filter {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableColumnType_Filter", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableColumnType_HorizontalCaption {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableColumnType_HorizontalCaption", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableColumnType_VerticalCaption {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableColumnType_VerticalCaption", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableFunctionType {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableFunctionType", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableFunctionType_Average {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableFunctionType_Average", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableFunctionType_Count {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableFunctionType_Count", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PivotTableFunctionType_Sum {
            get {
                return ResourceManager.GetString("ModelName_Import_PivotTableFunctionType_Sum", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PropertyFormula {
            get {
                return ResourceManager.GetString("ModelName_Import_PropertyFormula", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PropertyIsCalculated {
            get {
                return ResourceManager.GetString("ModelName_Import_PropertyIsCalculated", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PropertyKey {
            get {
                return ResourceManager.GetString("ModelName_Import_PropertyKey", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PropertyMandatory {
            get {
                return ResourceManager.GetString("ModelName_Import_PropertyMandatory", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PropertyName {
            get {
                return ResourceManager.GetString("ModelName_Import_PropertyName", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PropertyType {
            get {
                return ResourceManager.GetString("ModelName_Import_PropertyType", resourceCulture);
            }
        }
        
        public static string ModelName_Import_PropertyUniqueFormula {
            get {
                return ResourceManager.GetString("ModelName_Import_PropertyUniqueFormula", resourceCulture);
            }
        }
    }
}
