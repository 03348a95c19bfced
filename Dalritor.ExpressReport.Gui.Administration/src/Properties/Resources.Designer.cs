namespace Dalritor.ExpressReport.Gui.Administration.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр класса ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalritor.ExpressReport.Gui.Administration.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AddReportTemplate {
            get {
                return ResourceManager.GetString("AddReportTemplate", resourceCulture);
            }
        }
        
        public static string AppCommand_CreateNewReport {
            get {
                return ResourceManager.GetString("AppCommand_CreateNewReport", resourceCulture);
            }
        }
        
        public static string AppCommand_ManageReportsTemplates {
            get {
                return ResourceManager.GetString("AppCommand_ManageReportsTemplates", resourceCulture);
            }
        }
        
        public static string CatalogEditorForm_CatalogNameIsUsed {
            get {
                return ResourceManager.GetString("CatalogEditorForm_CatalogNameIsUsed", resourceCulture);
            }
        }
        
        public static string CatalogEditorForm_NoPropertiesSelected {
            get {
                return ResourceManager.GetString("CatalogEditorForm_NoPropertiesSelected", resourceCulture);
            }
        }
        
        public static string CreateNewReportTemplate {
            get {
                return ResourceManager.GetString("CreateNewReportTemplate", resourceCulture);
            }
        }
        
        public static string CreateReport_OutOfMemory {
            get {
                return ResourceManager.GetString("CreateReport_OutOfMemory", resourceCulture);
            }
        }
        
        public static string DataSourceEditorForm_DataSourceNameIsUsed {
            get {
                return ResourceManager.GetString("DataSourceEditorForm_DataSourceNameIsUsed", resourceCulture);
            }
        }
        
        public static string DataSourceEditorForm_NoPropertiesSelected {
            get {
                return ResourceManager.GetString("DataSourceEditorForm_NoPropertiesSelected", resourceCulture);
            }
        }
        
        public static string ExpressGridExpressionPropertiesControl_UnableToCheckInvalidExpression {
            get {
                return ResourceManager.GetString("ExpressGridExpressionPropertiesControl_UnableToCheckInvalidExpression", resourceCulture);
            }
        }
        
        public static string ExpressGridParametersControl_EditorFormCaption {
            get {
                return ResourceManager.GetString("ExpressGridParametersControl_EditorFormCaption", resourceCulture);
            }
        }
        
        public static string ExpressReportCatalogEditorForm_BusinessType {
            get {
                return ResourceManager.GetString("ExpressReportCatalogEditorForm_BusinessType", resourceCulture);
            }
        }
        
        public static string ExpressReportCatalogEditorForm_Link {
            get {
                return ResourceManager.GetString("ExpressReportCatalogEditorForm_Link", resourceCulture);
            }
        }
        
        public static string ExpressReportCatalogEditorForm_LinkRestrictios {
            get {
                return ResourceManager.GetString("ExpressReportCatalogEditorForm_LinkRestrictios", resourceCulture);
            }
        }
        
        public static string ExpressReportCatalogEditorForm_Restrictions {
            get {
                return ResourceManager.GetString("ExpressReportCatalogEditorForm_Restrictions", resourceCulture);
            }
        }
        
        public static string ExpressReportDataRelationEditorForm_ChildTableEmpty {
            get {
                return ResourceManager.GetString("ExpressReportDataRelationEditorForm_ChildTableEmpty", resourceCulture);
            }
        }
        
        public static string ExpressReportDataRelationEditorForm_CnildColumnEmpty {
            get {
                return ResourceManager.GetString("ExpressReportDataRelationEditorForm_CnildColumnEmpty", resourceCulture);
            }
        }
        
        public static string ExpressReportDataRelationEditorForm_ParentAndChildEmpty {
            get {
                return ResourceManager.GetString("ExpressReportDataRelationEditorForm_ParentAndChildEmpty", resourceCulture);
            }
        }
        
        public static string ExpressReportDataRelationEditorForm_ParentAndChildEqual {
            get {
                return ResourceManager.GetString("ExpressReportDataRelationEditorForm_ParentAndChildEqual", resourceCulture);
            }
        }
        
        public static string ExpressReportDataRelationEditorForm_ParentAndChildTypeMismatch {
            get {
                return ResourceManager.GetString("ExpressReportDataRelationEditorForm_ParentAndChildTypeMismatch", resourceCulture);
            }
        }
        
        public static string ExpressReportDataRelationEditorForm_ParentColumnEmpty {
            get {
                return ResourceManager.GetString("ExpressReportDataRelationEditorForm_ParentColumnEmpty", resourceCulture);
            }
        }
        
        public static string ExpressReportDataRelationEditorForm_ParentTableEmpty {
            get {
                return ResourceManager.GetString("ExpressReportDataRelationEditorForm_ParentTableEmpty", resourceCulture);
            }
        }
        
        public static string ExpressReportWizardForm_LostUnsavedChanges {
            get {
                return ResourceManager.GetString("ExpressReportWizardForm_LostUnsavedChanges", resourceCulture);
            }
        }
        
        public static string GridDataSources_EditCustomRelations {
            get {
                return ResourceManager.GetString("GridDataSources_EditCustomRelations", resourceCulture);
            }
        }
        
        public static string GridDataSources_QueryCaption {
            get {
                return ResourceManager.GetString("GridDataSources_QueryCaption", resourceCulture);
            }
        }
        
        public static string GridDataSources_QueryError {
            get {
                return ResourceManager.GetString("GridDataSources_QueryError", resourceCulture);
            }
        }
        
        public static string GridDataSources_ShowQuery {
            get {
                return ResourceManager.GetString("GridDataSources_ShowQuery", resourceCulture);
            }
        }
        
        public static string MainGroup {
            get {
                return ResourceManager.GetString("MainGroup", resourceCulture);
            }
        }
        
        public static string ParameterEditorForm_ParameterNameIsUsed {
            get {
                return ResourceManager.GetString("ParameterEditorForm_ParameterNameIsUsed", resourceCulture);
            }
        }
        
        public static string PropertyEditorForm_NoPropertiesSelected {
            get {
                return ResourceManager.GetString("PropertyEditorForm_NoPropertiesSelected", resourceCulture);
            }
        }
        
        public static string PropertyEditorForm_PropertyNameIsUsed {
            get {
                return ResourceManager.GetString("PropertyEditorForm_PropertyNameIsUsed", resourceCulture);
            }
        }
        
        public static string Report {
            get {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }
        
        public static string Report_Array {
            get {
                return ResourceManager.GetString("Report_Array", resourceCulture);
            }
        }
        
        public static string Report_ArrayElements {
            get {
                return ResourceManager.GetString("Report_ArrayElements", resourceCulture);
            }
        }
        
        public static string Report_CallFromObject {
            get {
                return ResourceManager.GetString("Report_CallFromObject", resourceCulture);
            }
        }
        
        public static string Report_Catalog {
            get {
                return ResourceManager.GetString("Report_Catalog", resourceCulture);
            }
        }
        
        public static string Report_Catalogs {
            get {
                return ResourceManager.GetString("Report_Catalogs", resourceCulture);
            }
        }
        
        public static string Report_CheckUncheckAll {
            get {
                return ResourceManager.GetString("Report_CheckUncheckAll", resourceCulture);
            }
        }
        
        public static string Report_ChildColumnName {
            get {
                return ResourceManager.GetString("Report_ChildColumnName", resourceCulture);
            }
        }
        
        public static string Report_ChildTableName {
            get {
                return ResourceManager.GetString("Report_ChildTableName", resourceCulture);
            }
        }
        
        public static string Report_ChildTypes {
            get {
                return ResourceManager.GetString("Report_ChildTypes", resourceCulture);
            }
        }
        
        public static string Report_ChildTypesHierarchy {
            get {
                return ResourceManager.GetString("Report_ChildTypesHierarchy", resourceCulture);
            }
        }
        
        public static string Report_CommonParameter {
            get {
                return ResourceManager.GetString("Report_CommonParameter", resourceCulture);
            }
        }
        
        public static string Report_CommonParameters {
            get {
                return ResourceManager.GetString("Report_CommonParameters", resourceCulture);
            }
        }
        
        public static string Report_CommonProperties {
            get {
                return ResourceManager.GetString("Report_CommonProperties", resourceCulture);
            }
        }
        
        public static string Report_Count {
            get {
                return ResourceManager.GetString("Report_Count", resourceCulture);
            }
        }
        
        public static string Report_DataSource {
            get {
                return ResourceManager.GetString("Report_DataSource", resourceCulture);
            }
        }
        
        public static string Report_DataSources {
            get {
                return ResourceManager.GetString("Report_DataSources", resourceCulture);
            }
        }
        
        public static string Report_DefaultValue {
            get {
                return ResourceManager.GetString("Report_DefaultValue", resourceCulture);
            }
        }
        
        public static string Report_Expression {
            get {
                return ResourceManager.GetString("Report_Expression", resourceCulture);
            }
        }
        
        public static string Report_ExpressionProperties {
            get {
                return ResourceManager.GetString("Report_ExpressionProperties", resourceCulture);
            }
        }
        
        public static string Report_ExpressionProperty {
            get {
                return ResourceManager.GetString("Report_ExpressionProperty", resourceCulture);
            }
        }
        
        public static string Report_Filter {
            get {
                return ResourceManager.GetString("Report_Filter", resourceCulture);
            }
        }
        
        public static string Report_Formula {
            get {
                return ResourceManager.GetString("Report_Formula", resourceCulture);
            }
        }
        
        public static string Report_Group {
            get {
                return ResourceManager.GetString("Report_Group", resourceCulture);
            }
        }
        
        public static string Report_Hierarchy {
            get {
                return ResourceManager.GetString("Report_Hierarchy", resourceCulture);
            }
        }
        
        public static string Report_IsArray {
            get {
                return ResourceManager.GetString("Report_IsArray", resourceCulture);
            }
        }
        
        public static string Report_IsMandatory {
            get {
                return ResourceManager.GetString("Report_IsMandatory", resourceCulture);
            }
        }
        
        public static string Report_Link {
            get {
                return ResourceManager.GetString("Report_Link", resourceCulture);
            }
        }
        
        public static string Report_LinkConstraint {
            get {
                return ResourceManager.GetString("Report_LinkConstraint", resourceCulture);
            }
        }
        
        public static string Report_MandatoryParameter {
            get {
                return ResourceManager.GetString("Report_MandatoryParameter", resourceCulture);
            }
        }
        
        public static string Report_Name {
            get {
                return ResourceManager.GetString("Report_Name", resourceCulture);
            }
        }
        
        public static string Report_Order {
            get {
                return ResourceManager.GetString("Report_Order", resourceCulture);
            }
        }
        
        public static string Report_Parameter {
            get {
                return ResourceManager.GetString("Report_Parameter", resourceCulture);
            }
        }
        
        public static string Report_ParentColumnName {
            get {
                return ResourceManager.GetString("Report_ParentColumnName", resourceCulture);
            }
        }
        
        public static string Report_ParentTableName {
            get {
                return ResourceManager.GetString("Report_ParentTableName", resourceCulture);
            }
        }
        
        public static string Report_Properties {
            get {
                return ResourceManager.GetString("Report_Properties", resourceCulture);
            }
        }
        
        public static string Report_Property {
            get {
                return ResourceManager.GetString("Report_Property", resourceCulture);
            }
        }
        
        public static string Report_Recursion {
            get {
                return ResourceManager.GetString("Report_Recursion", resourceCulture);
            }
        }
        
        public static string Report_RecursionCondition {
            get {
                return ResourceManager.GetString("Report_RecursionCondition", resourceCulture);
            }
        }
        
        public static string Report_RecursionPath {
            get {
                return ResourceManager.GetString("Report_RecursionPath", resourceCulture);
            }
        }
        
        public static string Report_RecursionPaths {
            get {
                return ResourceManager.GetString("Report_RecursionPaths", resourceCulture);
            }
        }
        
        public static string Report_Relation {
            get {
                return ResourceManager.GetString("Report_Relation", resourceCulture);
            }
        }
        
        public static string Report_Relations {
            get {
                return ResourceManager.GetString("Report_Relations", resourceCulture);
            }
        }
        
        public static string Report_Restrictions {
            get {
                return ResourceManager.GetString("Report_Restrictions", resourceCulture);
            }
        }
        
        public static string Report_SimpleLink {
            get {
                return ResourceManager.GetString("Report_SimpleLink", resourceCulture);
            }
        }
        
        public static string Report_Sort {
            get {
                return ResourceManager.GetString("Report_Sort", resourceCulture);
            }
        }
        
        public static string Report_SortRule {
            get {
                return ResourceManager.GetString("Report_SortRule", resourceCulture);
            }
        }
        
        public static string Report_SortRules {
            get {
                return ResourceManager.GetString("Report_SortRules", resourceCulture);
            }
        }
        
        public static string Report_Type {
            get {
                return ResourceManager.GetString("Report_Type", resourceCulture);
            }
        }
        
        public static string Report_VirtualParameter {
            get {
                return ResourceManager.GetString("Report_VirtualParameter", resourceCulture);
            }
        }
        
        public static string Report_VirtualParameters {
            get {
                return ResourceManager.GetString("Report_VirtualParameters", resourceCulture);
            }
        }
        
        public static string ReportCatalogWindow_Titile {
            get {
                return ResourceManager.GetString("ReportCatalogWindow_Titile", resourceCulture);
            }
        }
        
        public static string ReportCatalogWindow_TitileAdd {
            get {
                return ResourceManager.GetString("ReportCatalogWindow_TitileAdd", resourceCulture);
            }
        }
        
        public static string ReportCommonArrayPropertyWindow_Title {
            get {
                return ResourceManager.GetString("ReportCommonArrayPropertyWindow_Title", resourceCulture);
            }
        }
        
        public static string ReportCommonParameterWindow_Title {
            get {
                return ResourceManager.GetString("ReportCommonParameterWindow_Title", resourceCulture);
            }
        }
        
        public static string ReportCommonParameterWindow_TitleAdd {
            get {
                return ResourceManager.GetString("ReportCommonParameterWindow_TitleAdd", resourceCulture);
            }
        }
        
        public static string ReportCommonPropertyWindow_Title {
            get {
                return ResourceManager.GetString("ReportCommonPropertyWindow_Title", resourceCulture);
            }
        }
        
        public static string ReportControl_Additional {
            get {
                return ResourceManager.GetString("ReportControl_Additional", resourceCulture);
            }
        }
        
        public static string ReportControl_Main {
            get {
                return ResourceManager.GetString("ReportControl_Main", resourceCulture);
            }
        }
        
        public static string ReportCustomRelationWindow_Title {
            get {
                return ResourceManager.GetString("ReportCustomRelationWindow_Title", resourceCulture);
            }
        }
        
        public static string ReportCustomRelationWindow_TitleAdd {
            get {
                return ResourceManager.GetString("ReportCustomRelationWindow_TitleAdd", resourceCulture);
            }
        }
        
        public static string ReportDataSourceWindow_Title {
            get {
                return ResourceManager.GetString("ReportDataSourceWindow_Title", resourceCulture);
            }
        }
        
        public static string ReportDataSourceWindow_TitleAdd {
            get {
                return ResourceManager.GetString("ReportDataSourceWindow_TitleAdd", resourceCulture);
            }
        }
        
        public static string ReportDataTabControl_Elements {
            get {
                return ResourceManager.GetString("ReportDataTabControl_Elements", resourceCulture);
            }
        }
        
        public static string ReportDesignerWindow_Title {
            get {
                return ResourceManager.GetString("ReportDesignerWindow_Title", resourceCulture);
            }
        }
        
        public static string ReportEntityEditWindow_EntityNameIsUsed {
            get {
                return ResourceManager.GetString("ReportEntityEditWindow_EntityNameIsUsed", resourceCulture);
            }
        }
        
        public static string ReportEntityEditWindow_InvalidChar {
            get {
                return ResourceManager.GetString("ReportEntityEditWindow_InvalidChar", resourceCulture);
            }
        }
        
        public static string ReportEntityEditWindow_LinkIsNotSpecified {
            get {
                return ResourceManager.GetString("ReportEntityEditWindow_LinkIsNotSpecified", resourceCulture);
            }
        }
        
        public static string ReportEntityEditWindow_NameIsNotSpecified {
            get {
                return ResourceManager.GetString("ReportEntityEditWindow_NameIsNotSpecified", resourceCulture);
            }
        }
        
        public static string ReportEntityEditWindow_TypeIsNotSpecified {
            get {
                return ResourceManager.GetString("ReportEntityEditWindow_TypeIsNotSpecified", resourceCulture);
            }
        }
        
        public static string ReportExpressionPropertyWindow_Title {
            get {
                return ResourceManager.GetString("ReportExpressionPropertyWindow_Title", resourceCulture);
            }
        }
        
        public static string ReportExpressionPropertyWindow_TitleAdd {
            get {
                return ResourceManager.GetString("ReportExpressionPropertyWindow_TitleAdd", resourceCulture);
            }
        }
        
        public static string ReportGeneration_Error {
            get {
                return ResourceManager.GetString("ReportGeneration_Error", resourceCulture);
            }
        }
        
        public static string ReportGeneration_Error_InvalidDataSource1 {
            get {
                return ResourceManager.GetString("ReportGeneration_Error_InvalidDataSource1", resourceCulture);
            }
        }
        
        public static string ReportGeneration_Error_InvalidDataSource2 {
            get {
                return ResourceManager.GetString("ReportGeneration_Error_InvalidDataSource2", resourceCulture);
            }
        }
        
        public static string ReportGeneration_Error_OriginalMessage {
            get {
                return ResourceManager.GetString("ReportGeneration_Error_OriginalMessage", resourceCulture);
            }
        }
        
        public static string ReportListControl_Add {
            get {
                return ResourceManager.GetString("ReportListControl_Add", resourceCulture);
            }
        }
        
        public static string ReportListControl_Additional {
            get {
                return ResourceManager.GetString("ReportListControl_Additional", resourceCulture);
            }
        }
        
        public static string ReportListControl_Copy {
            get {
                return ResourceManager.GetString("ReportListControl_Copy", resourceCulture);
            }
        }
        
        public static string ReportListControl_DependenciesForReportTemplate {
            get {
                return ResourceManager.GetString("ReportListControl_DependenciesForReportTemplate", resourceCulture);
            }
        }
        
        public static string ReportListControl_DependenciesSearching {
            get {
                return ResourceManager.GetString("ReportListControl_DependenciesSearching", resourceCulture);
            }
        }
        
        public static string ReportListControl_Design {
            get {
                return ResourceManager.GetString("ReportListControl_Design", resourceCulture);
            }
        }
        
        public static string ReportListControl_Desktops {
            get {
                return ResourceManager.GetString("ReportListControl_Desktops", resourceCulture);
            }
        }
        
        public static string ReportListControl_Edit {
            get {
                return ResourceManager.GetString("ReportListControl_Edit", resourceCulture);
            }
        }
        
        public static string ReportListControl_EditorForms {
            get {
                return ResourceManager.GetString("ReportListControl_EditorForms", resourceCulture);
            }
        }
        
        public static string ReportListControl_EditRights {
            get {
                return ResourceManager.GetString("ReportListControl_EditRights", resourceCulture);
            }
        }
        
        public static string ReportListControl_Generate {
            get {
                return ResourceManager.GetString("ReportListControl_Generate", resourceCulture);
            }
        }
        
        public static string ReportListControl_Groups {
            get {
                return ResourceManager.GetString("ReportListControl_Groups", resourceCulture);
            }
        }
        
        public static string ReportListControl_Main {
            get {
                return ResourceManager.GetString("ReportListControl_Main", resourceCulture);
            }
        }
        
        public static string ReportListControl_NotFound {
            get {
                return ResourceManager.GetString("ReportListControl_NotFound", resourceCulture);
            }
        }
        
        public static string ReportListControl_Notifications {
            get {
                return ResourceManager.GetString("ReportListControl_Notifications", resourceCulture);
            }
        }
        
        public static string ReportListControl_Remove {
            get {
                return ResourceManager.GetString("ReportListControl_Remove", resourceCulture);
            }
        }
        
        public static string ReportListControl_ReportTemplates {
            get {
                return ResourceManager.GetString("ReportListControl_ReportTemplates", resourceCulture);
            }
        }
        
        public static string ReportListControl_ShowChanges {
            get {
                return ResourceManager.GetString("ReportListControl_ShowChanges", resourceCulture);
            }
        }
        
        public static string ReportListControl_ShowDependencies {
            get {
                return ResourceManager.GetString("ReportListControl_ShowDependencies", resourceCulture);
            }
        }
        
        public static string Reports {
            get {
                return ResourceManager.GetString("Reports", resourceCulture);
            }
        }
        
        public static string ReportsTemplates {
            get {
                return ResourceManager.GetString("ReportsTemplates", resourceCulture);
            }
        }
        
        public static string ReportTemplate {
            get {
                return ResourceManager.GetString("ReportTemplate", resourceCulture);
            }
        }
        
        public static string ReportVirtualParameter_Title {
            get {
                return ResourceManager.GetString("ReportVirtualParameter_Title", resourceCulture);
            }
        }
        
        public static string ReportVirtualParameter_TitleAdd {
            get {
                return ResourceManager.GetString("ReportVirtualParameter_TitleAdd", resourceCulture);
            }
        }
        
        public static string ReportWizard_Array {
            get {
                return ResourceManager.GetString("ReportWizard_Array", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_CallFromObject {
            get {
                return ResourceManager.GetString("ReportWizardWindow_CallFromObject", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_CommonParameters {
            get {
                return ResourceManager.GetString("ReportWizardWindow_CommonParameters", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_CustomForm {
            get {
                return ResourceManager.GetString("ReportWizardWindow_CustomForm", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_Data {
            get {
                return ResourceManager.GetString("ReportWizardWindow_Data", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_DocumentNameExpression {
            get {
                return ResourceManager.GetString("ReportWizardWindow_DocumentNameExpression", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_Edit {
            get {
                return ResourceManager.GetString("ReportWizardWindow_Edit", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_EmptyGroup {
            get {
                return ResourceManager.GetString("ReportWizardWindow_EmptyGroup", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_EmptyName {
            get {
                return ResourceManager.GetString("ReportWizardWindow_EmptyName", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_Generation {
            get {
                return ResourceManager.GetString("ReportWizardWindow_Generation", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_Icon {
            get {
                return ResourceManager.GetString("ReportWizardWindow_Icon", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_Preview {
            get {
                return ResourceManager.GetString("ReportWizardWindow_Preview", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_ReportTemplate {
            get {
                return ResourceManager.GetString("ReportWizardWindow_ReportTemplate", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_State {
            get {
                return ResourceManager.GetString("ReportWizardWindow_State", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_Title {
            get {
                return ResourceManager.GetString("ReportWizardWindow_Title", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_TitleAdd {
            get {
                return ResourceManager.GetString("ReportWizardWindow_TitleAdd", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_VirtualParameters {
            get {
                return ResourceManager.GetString("ReportWizardWindow_VirtualParameters", resourceCulture);
            }
        }
        
        public static string ReportWizardWindow_Visible {
            get {
                return ResourceManager.GetString("ReportWizardWindow_Visible", resourceCulture);
            }
        }
        
        public static string SaveInDbAsCsv {
            get {
                return ResourceManager.GetString("SaveInDbAsCsv", resourceCulture);
            }
        }
        
        public static string SaveInDbAsGraphic {
            get {
                return ResourceManager.GetString("SaveInDbAsGraphic", resourceCulture);
            }
        }
        
        public static string SaveInDbAsHtm {
            get {
                return ResourceManager.GetString("SaveInDbAsHtm", resourceCulture);
            }
        }
        
        public static string SaveInDbAsMht {
            get {
                return ResourceManager.GetString("SaveInDbAsMht", resourceCulture);
            }
        }
        
        public static string SaveInDbAsPdf {
            get {
                return ResourceManager.GetString("SaveInDbAsPdf", resourceCulture);
            }
        }
        
        public static string SaveInDbAsRtf {
            get {
                return ResourceManager.GetString("SaveInDbAsRtf", resourceCulture);
            }
        }
        
        public static string SaveInDbAsTxt {
            get {
                return ResourceManager.GetString("SaveInDbAsTxt", resourceCulture);
            }
        }
        
        public static string SaveInDbAsXls {
            get {
                return ResourceManager.GetString("SaveInDbAsXls", resourceCulture);
            }
        }
        
        public static string SaveInDbAsXlsx {
            get {
                return ResourceManager.GetString("SaveInDbAsXlsx", resourceCulture);
            }
        }
        
        public static string SaveInDbAsXps {
            get {
                return ResourceManager.GetString("SaveInDbAsXps", resourceCulture);
            }
        }
    }
}
