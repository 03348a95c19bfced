namespace Dalritor.Common.Resource.Properties {
    public partial class Resources {
        
        public static string EditCertificateCommand_Caption {
            get {
                return ResourceManager.GetString("EditCertificateCommand_Caption", resourceCulture);
            }
        }
        
        public static string EditDetailStructureCommand_Caption {
            get {
                return ResourceManager.GetString("EditDetailStructureCommand_Caption", resourceCulture);
            }
        }

        public static string EditLayer {
            get {
                return ResourceManager.GetString("EditLayer", resourceCulture);
            }
        }

        public static string EditLayerTooltip {
            get {
                return ResourceManager.GetString("EditLayerTooltip", resourceCulture);
            }
        }
        
        public static string EditRecordingStartDate_Caption {
            get {
                return ResourceManager.GetString("EditRecordingStartDate_Caption", resourceCulture);
            }
        }
        
        public static string EditStandardCerificate_Caption {
            get {
                return ResourceManager.GetString("EditStandardCerificate_Caption", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructureCommand_Caption {
            get {
                return ResourceManager.GetString("EditStandardDetailStructureCommand_Caption", resourceCulture);
            }
        }
        
        public static string EditUserControl_SetGroupToUser {
            get {
                return ResourceManager.GetString("EditUserControl_SetGroupToUser", resourceCulture);
            }
        }
        
        public static string EditWindowCaption {
            get {
                return ResourceManager.GetString("EditWindowCaption", resourceCulture);
            }
        }
        
        public static string EMailList_InvalidUri {
            get {
                return ResourceManager.GetString("EMailList_InvalidUri", resourceCulture);
            }
        }
        
        public static string EnityType_ChangeBaseTypeCommand {
            get {
                return ResourceManager.GetString("EnityType_ChangeBaseTypeCommand", resourceCulture);
            }
        }
        
        public static string Entity_CreationEmptyCaption {
            get {
                return ResourceManager.GetString("Entity_CreationEmptyCaption", resourceCulture);
            }
        }
        
        public static string Entity_CreationEmptyMessage {
            get {
                return ResourceManager.GetString("Entity_CreationEmptyMessage", resourceCulture);
            }
        }
        
        public static string Entity_InformationIsNotAvailible {
            get {
                return ResourceManager.GetString("Entity_InformationIsNotAvailible", resourceCulture);
            }
        }
        
        public static string Entity_InformationIsNotAvailible1 {
            get {
                return ResourceManager.GetString("Entity_InformationIsNotAvailible1", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_Add {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_Add", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_Diagram {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_Diagram", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_DiagramView {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_DiagramView", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_Export {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_Export", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_ExportImport {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_ExportImport", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_GridExport {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_GridExport", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_Import {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_Import", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_MoveDown {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_MoveDown", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_MoveUp {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_MoveUp", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_Process {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_Process", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_Report {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_Report", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_ReportForList {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_ReportForList", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_ShowList {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_ShowList", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_ShowPreview {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_ShowPreview", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_ShowStandardList {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_ShowStandardList", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_ShowStandardListViewChildren {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_ShowStandardListViewChildren", resourceCulture);
            }
        }
        
        public static string EntityCollectionCommands_Validate {
            get {
                return ResourceManager.GetString("EntityCollectionCommands_Validate", resourceCulture);
            }
        }
        
        public static string EntityCollectionProvider_EmptyData {
            get {
                return ResourceManager.GetString("EntityCollectionProvider_EmptyData", resourceCulture);
            }
        }
        
        public static string EntityCommandProvider_ChooseConditionsForPlanning {
            get {
                return ResourceManager.GetString("EntityCommandProvider_ChooseConditionsForPlanning", resourceCulture);
            }
        }
        
        public static string EntityCommandProviders_Versions {
            get {
                return ResourceManager.GetString("EntityCommandProviders_Versions", resourceCulture);
            }
        }
        
        public static string EntityEditCommand_DeleteEntities {
            get {
                return ResourceManager.GetString("EntityEditCommand_DeleteEntities", resourceCulture);
            }
        }
        
        public static string EntityEditCommand_SaveEntities {
            get {
                return ResourceManager.GetString("EntityEditCommand_SaveEntities", resourceCulture);
            }
        }
        
        public static string EntityEditCommand_SaveLogEntities {
            get {
                return ResourceManager.GetString("EntityEditCommand_SaveLogEntities", resourceCulture);
            }
        }
        
        public static string EntityFinder_ProgressDescription {
            get {
                return ResourceManager.GetString("EntityFinder_ProgressDescription", resourceCulture);
            }
        }
        
        public static string EntityIcon_DisplayString {
            get {
                return ResourceManager.GetString("EntityIcon_DisplayString", resourceCulture);
            }
        }
        
        public static string EntityManager_DoNotHavePermissionToSave {
            get {
                return ResourceManager.GetString("EntityManager_DoNotHavePermissionToSave", resourceCulture);
            }
        }
        
        public static string EntityManager_RestrictDeleteMessage {
            get {
                return ResourceManager.GetString("EntityManager_RestrictDeleteMessage", resourceCulture);
            }
        }
        
        public static string EntityManager_SavingErrorMessage {
            get {
                return ResourceManager.GetString("EntityManager_SavingErrorMessage", resourceCulture);
            }
        }
        
        public static string EntityManagerConnectionBroken_MessagePrefix {
            get {
                return ResourceManager.GetString("EntityManagerConnectionBroken_MessagePrefix", resourceCulture);
            }
        }
        
        public static string EntityOrder_PropertyColumn {
            get {
                return ResourceManager.GetString("EntityOrder_PropertyColumn", resourceCulture);
            }
        }
        
        public static string EntityOrder_SortColumn {
            get {
                return ResourceManager.GetString("EntityOrder_SortColumn", resourceCulture);
            }
        }
        
        public static string EntityOrderEditControl_Title {
            get {
                return ResourceManager.GetString("EntityOrderEditControl_Title", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_CouldNotBeginWithDot {
            get {
                return ResourceManager.GetString("EntityPropertyException_CouldNotBeginWithDot", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_DefaultRegexMessage {
            get {
                return ResourceManager.GetString("EntityPropertyException_DefaultRegexMessage", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_DivisionByZeroGeneral {
            get {
                return ResourceManager.GetString("EntityPropertyException_DivisionByZeroGeneral", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_DivisionByZeroProperty {
            get {
                return ResourceManager.GetString("EntityPropertyException_DivisionByZeroProperty", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_InvalidPropertyValue {
            get {
                return ResourceManager.GetString("EntityPropertyException_InvalidPropertyValue", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_MandatoryConstraint {
            get {
                return ResourceManager.GetString("EntityPropertyException_MandatoryConstraint", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_MaxLengthViolaiton {
            get {
                return ResourceManager.GetString("EntityPropertyException_MaxLengthViolaiton", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_MinMaxValueViolation {
            get {
                return ResourceManager.GetString("EntityPropertyException_MinMaxValueViolation", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_PrecisionScaleViolation {
            get {
                return ResourceManager.GetString("EntityPropertyException_PrecisionScaleViolation", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_Property {
            get {
                return ResourceManager.GetString("EntityPropertyException_Property", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_UniqueConstraint {
            get {
                return ResourceManager.GetString("EntityPropertyException_UniqueConstraint", resourceCulture);
            }
        }
        
        public static string EntityPropertyException_WrongValueFormat {
            get {
                return ResourceManager.GetString("EntityPropertyException_WrongValueFormat", resourceCulture);
            }
        }
        
        public static string EntityReplicationNodeEditor_Caption {
            get {
                return ResourceManager.GetString("EntityReplicationNodeEditor_Caption", resourceCulture);
            }
        }
        
        public static string EntityReplicationNodeList {
            get {
                return ResourceManager.GetString("EntityReplicationNodeList", resourceCulture);
            }
        }
        
        public static string EntitySearchConditionControl_Filter {
            get {
                return ResourceManager.GetString("EntitySearchConditionControl_Filter", resourceCulture);
            }
        }
        
        public static string EntitySearchConditionControl_IncludeGradedPoperties {
            get {
                return ResourceManager.GetString("EntitySearchConditionControl_IncludeGradedPoperties", resourceCulture);
            }
        }
        
        public static string EntitySearchConditionControl_IncludeInherit {
            get {
                return ResourceManager.GetString("EntitySearchConditionControl_IncludeInherit", resourceCulture);
            }
        }
        
        public static string EntitySearchConditionControl_OnlyModelViewProperties {
            get {
                return ResourceManager.GetString("EntitySearchConditionControl_OnlyModelViewProperties", resourceCulture);
            }
        }
        
        public static string EntitySearchConditionControl_SaveFilter {
            get {
                return ResourceManager.GetString("EntitySearchConditionControl_SaveFilter", resourceCulture);
            }
        }
        
        public static string EntitySearchConditionControl_Search {
            get {
                return ResourceManager.GetString("EntitySearchConditionControl_Search", resourceCulture);
            }
        }
        
        public static string EntitySort_TypeDoesNotContainProperty {
            get {
                return ResourceManager.GetString("EntitySort_TypeDoesNotContainProperty", resourceCulture);
            }
        }
        
        public static string EntityStateEditorControl_Caption {
            get {
                return ResourceManager.GetString("EntityStateEditorControl_Caption", resourceCulture);
            }
        }
        
        public static string EntityStatusCaption {
            get {
                return ResourceManager.GetString("EntityStatusCaption", resourceCulture);
            }
        }
        
        public static string EntityType_ConfirmMessage {
            get {
                return ResourceManager.GetString("EntityType_ConfirmMessage", resourceCulture);
            }
        }
        
        public static string EntityType_DefaultCategory {
            get {
                return ResourceManager.GetString("EntityType_DefaultCategory", resourceCulture);
            }
        }
        
        public static string EntityType_DuplicateProperty {
            get {
                return ResourceManager.GetString("EntityType_DuplicateProperty", resourceCulture);
            }
        }
        
        public static string EntityType_DuplicatePropertyCaption {
            get {
                return ResourceManager.GetString("EntityType_DuplicatePropertyCaption", resourceCulture);
            }
        }
        
        public static string EntityType_EmtpyTypeCaption {
            get {
                return ResourceManager.GetString("EntityType_EmtpyTypeCaption", resourceCulture);
            }
        }
        
        public static string EntityType_MovePropertiesCommand {
            get {
                return ResourceManager.GetString("EntityType_MovePropertiesCommand", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_Attention {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_Attention", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_CannotDeleteParentType {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_CannotDeleteParentType", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_CannotDeleteReferencedType {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_CannotDeleteReferencedType", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_DeleteEntities {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_DeleteEntities", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_Deleting {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_Deleting", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_DeletingType {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_DeletingType", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_DependentTypesAre {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_DependentTypesAre", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_DependentTypesNotFound {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_DependentTypesNotFound", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_ModelChanged {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_ModelChanged", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_ParentDependentTypesAre {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_ParentDependentTypesAre", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_SavingModel {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_SavingModel", resourceCulture);
            }
        }
        
        public static string EntityTypeCommandProvider_ShowDependencies {
            get {
                return ResourceManager.GetString("EntityTypeCommandProvider_ShowDependencies", resourceCulture);
            }
        }
        
        public static string EntityValidationConditionsEditor_CheckCaption {
            get {
                return ResourceManager.GetString("EntityValidationConditionsEditor_CheckCaption", resourceCulture);
            }
        }
        
        public static string EntityWasDeletedWindowsWillBeClosed {
            get {
                return ResourceManager.GetString("EntityWasDeletedWindowsWillBeClosed", resourceCulture);
            }
        }
        
        public static string Environment_ExcelVersion {
            get {
                return ResourceManager.GetString("Environment_ExcelVersion", resourceCulture);
            }
        }
        
        public static string EnvironmentalInformation_Megabytes {
            get {
                return ResourceManager.GetString("EnvironmentalInformation_Megabytes", resourceCulture);
            }
        }
        
        public static string EpicoDescription {
            get {
                return ResourceManager.GetString("EpicoDescription", resourceCulture);
            }
        }
        
        public static string EpicoLabel {
            get {
                return ResourceManager.GetString("EpicoLabel", resourceCulture);
            }
        }
        
        public static string Error_InvalidListItemFormat {
            get {
                return ResourceManager.GetString("Error_InvalidListItemFormat", resourceCulture);
            }
        }
        
        public static string Error_InvalidTimeFormat {
            get {
                return ResourceManager.GetString("Error_InvalidTimeFormat", resourceCulture);
            }
        }
        
        public static string Error_NameAlreadyUsed {
            get {
                return ResourceManager.GetString("Error_NameAlreadyUsed", resourceCulture);
            }
        }
        
        public static string ErrorMessage_UnableToCacheMetamodelToIsolatedStorage {
            get {
                return ResourceManager.GetString("ErrorMessage_UnableToCacheMetamodelToIsolatedStorage", resourceCulture);
            }
        }
        
        public static string ErrorMessage_UnableToDeleteFile {
            get {
                return ResourceManager.GetString("ErrorMessage_UnableToDeleteFile", resourceCulture);
            }
        }
        
        public static string ErrorMessage_UnableToDeleteTempFile {
            get {
                return ResourceManager.GetString("ErrorMessage_UnableToDeleteTempFile", resourceCulture);
            }
        }
        
        public static string ErrorMessage_UnableToLoadTemplateBody {
            get {
                return ResourceManager.GetString("ErrorMessage_UnableToLoadTemplateBody", resourceCulture);
            }
        }
        
        public static string ErrorMessage_UnableToSetVerionExistsFlagFile {
            get {
                return ResourceManager.GetString("ErrorMessage_UnableToSetVerionExistsFlagFile", resourceCulture);
            }
        }
        
        public static string ErrorMessage_UnableToWriteNewUpdateFile {
            get {
                return ResourceManager.GetString("ErrorMessage_UnableToWriteNewUpdateFile", resourceCulture);
            }
        }
        
        public static string Errors_InvalidSubView {
            get {
                return ResourceManager.GetString("Errors_InvalidSubView", resourceCulture);
            }
        }
        
        public static string Errors_PasteOperationFailedText {
            get {
                return ResourceManager.GetString("Errors_PasteOperationFailedText", resourceCulture);
            }
        }
        
        public static string Errors_ValueMustBeNumber {
            get {
                return ResourceManager.GetString("Errors_ValueMustBeNumber", resourceCulture);
            }
        }
        
        public static string Evaluate_IncorrectAggregationFunctionArgument {
            get {
                return ResourceManager.GetString("Evaluate_IncorrectAggregationFunctionArgument", resourceCulture);
            }
        }
        
        public static string EventTopicFireException {
            get {
                return ResourceManager.GetString("EventTopicFireException", resourceCulture);
            }
        }
        
        public static string Exceptions_NotAllowedAddEmptyProperty {
            get {
                return ResourceManager.GetString("Exceptions_NotAllowedAddEmptyProperty", resourceCulture);
            }
        }
        
        public static string ExchangeAikiBetweenAircraftsCommand_Caption {
            get {
                return ResourceManager.GetString("ExchangeAikiBetweenAircraftsCommand_Caption", resourceCulture);
            }
        }
        
        public static string ExecuteScript {
            get {
                return ResourceManager.GetString("ExecuteScript", resourceCulture);
            }
        }
        
        public static string Export_ExcelFilesFilter {
            get {
                return ResourceManager.GetString("Export_ExcelFilesFilter", resourceCulture);
            }
        }
        
        public static string Export_HtmlFilesFilter {
            get {
                return ResourceManager.GetString("Export_HtmlFilesFilter", resourceCulture);
            }
        }
        
        public static string Export_Label {
            get {
                return ResourceManager.GetString("Export_Label", resourceCulture);
            }
        }
        
        public static string Export_LoadDocumentMessage {
            get {
                return ResourceManager.GetString("Export_LoadDocumentMessage", resourceCulture);
            }
        }
        
        public static string Export_ModelFilesFilter {
            get {
                return ResourceManager.GetString("Export_ModelFilesFilter", resourceCulture);
            }
        }
        
        public static string Export_NoDataForExportMessage {
            get {
                return ResourceManager.GetString("Export_NoDataForExportMessage", resourceCulture);
            }
        }
        
        public static string Export_TextFilesFilter {
            get {
                return ResourceManager.GetString("Export_TextFilesFilter", resourceCulture);
            }
        }
        
        public static string Export_XmlFilesFilter {
            get {
                return ResourceManager.GetString("Export_XmlFilesFilter", resourceCulture);
            }
        }
        
        public static string ExportCommand_Caption {
            get {
                return ResourceManager.GetString("ExportCommand_Caption", resourceCulture);
            }
        }
        
        public static string ExportOptions_List {
            get {
                return ResourceManager.GetString("ExportOptions_List", resourceCulture);
            }
        }
        
        public static string ExportOptions_None {
            get {
                return ResourceManager.GetString("ExportOptions_None", resourceCulture);
            }
        }
        
        public static string Expression {
            get {
                return ResourceManager.GetString("Expression", resourceCulture);
            }
        }
        
        public static string Expression_ArrayContainer {
            get {
                return ResourceManager.GetString("Expression_ArrayContainer", resourceCulture);
            }
        }
        
        public static string Expression_Container {
            get {
                return ResourceManager.GetString("Expression_Container", resourceCulture);
            }
        }
        
        public static string Expression_DefaultChildTypes {
            get {
                return ResourceManager.GetString("Expression_DefaultChildTypes", resourceCulture);
            }
        }
        
        public static string Expression_DefaultSorting {
            get {
                return ResourceManager.GetString("Expression_DefaultSorting", resourceCulture);
            }
        }
        
        public static string Expression_DirectReferences {
            get {
                return ResourceManager.GetString("Expression_DirectReferences", resourceCulture);
            }
        }
        
        public static string Expression_Invalid {
            get {
                return ResourceManager.GetString("Expression_Invalid", resourceCulture);
            }
        }
        
        public static string Expression_Owner {
            get {
                return ResourceManager.GetString("Expression_Owner", resourceCulture);
            }
        }
        
        public static string Expression_References {
            get {
                return ResourceManager.GetString("Expression_References", resourceCulture);
            }
        }
        
        public static string Expression_ReportParameter {
            get {
                return ResourceManager.GetString("Expression_ReportParameter", resourceCulture);
            }
        }
        
        public static string Expression_Sorting {
            get {
                return ResourceManager.GetString("Expression_Sorting", resourceCulture);
            }
        }
        
        public static string Expression_StringConcatWithDelimeter {
            get {
                return ResourceManager.GetString("Expression_StringConcatWithDelimeter", resourceCulture);
            }
        }
        
        public static string ExpressionError_FunctionArguments {
            get {
                return ResourceManager.GetString("ExpressionError_FunctionArguments", resourceCulture);
            }
        }
        
        public static string ExpressionError_Identifier {
            get {
                return ResourceManager.GetString("ExpressionError_Identifier", resourceCulture);
            }
        }
        
        public static string ExpressionError_Incorrect {
            get {
                return ResourceManager.GetString("ExpressionError_Incorrect", resourceCulture);
            }
        }
        
        public static string ExpressionError_Operand {
            get {
                return ResourceManager.GetString("ExpressionError_Operand", resourceCulture);
            }
        }
        
        public static string ExpressionError_Param {
            get {
                return ResourceManager.GetString("ExpressionError_Param", resourceCulture);
            }
        }
        
        public static string ExpressionError_Property {
            get {
                return ResourceManager.GetString("ExpressionError_Property", resourceCulture);
            }
        }
        
        public static string ExpressionError_Type {
            get {
                return ResourceManager.GetString("ExpressionError_Type", resourceCulture);
            }
        }
        
        public static string ExpressionError_TypeArguments {
            get {
                return ResourceManager.GetString("ExpressionError_TypeArguments", resourceCulture);
            }
        }
        
        public static string ExpressionError_Usage {
            get {
                return ResourceManager.GetString("ExpressionError_Usage", resourceCulture);
            }
        }
        
        public static string ExpressionErrorSource_Obsolete {
            get {
                return ResourceManager.GetString("ExpressionErrorSource_Obsolete", resourceCulture);
            }
        }
        
        public static string ExpressionErrorSource_Performance {
            get {
                return ResourceManager.GetString("ExpressionErrorSource_Performance", resourceCulture);
            }
        }
        
        public static string ExpressionErrorSource_Semantic {
            get {
                return ResourceManager.GetString("ExpressionErrorSource_Semantic", resourceCulture);
            }
        }
        
        public static string ExpressionErrorSource_Syntax {
            get {
                return ResourceManager.GetString("ExpressionErrorSource_Syntax", resourceCulture);
            }
        }
        
        public static string ExpressionName_GenerateBarcode {
            get {
                return ResourceManager.GetString("ExpressionName_GenerateBarcode", resourceCulture);
            }
        }
        
        public static string ExpressionParameter_Default {
            get {
                return ResourceManager.GetString("ExpressionParameter_Default", resourceCulture);
            }
        }
        
        public static string ExpressionParameter_DefaultSimple {
            get {
                return ResourceManager.GetString("ExpressionParameter_DefaultSimple", resourceCulture);
            }
        }
        
        public static string Expressions_Abs {
            get {
                return ResourceManager.GetString("Expressions_Abs", resourceCulture);
            }
        }
        
        public static string Expressions_AddDays {
            get {
                return ResourceManager.GetString("Expressions_AddDays", resourceCulture);
            }
        }
        
        public static string Expressions_AddDuration {
            get {
                return ResourceManager.GetString("Expressions_AddDuration", resourceCulture);
            }
        }
        
        public static string Expressions_AddMonths {
            get {
                return ResourceManager.GetString("Expressions_AddMonths", resourceCulture);
            }
        }
        
        public static string Expressions_AddQuarters {
            get {
                return ResourceManager.GetString("Expressions_AddQuarters", resourceCulture);
            }
        }
        
        public static string Expressions_AddTimeInterval {
            get {
                return ResourceManager.GetString("Expressions_AddTimeInterval", resourceCulture);
            }
        }
        
        public static string Expressions_AddWorkDays {
            get {
                return ResourceManager.GetString("Expressions_AddWorkDays", resourceCulture);
            }
        }
        
        public static string Expressions_AddYears {
            get {
                return ResourceManager.GetString("Expressions_AddYears", resourceCulture);
            }
        }
        
        public static string Expressions_AddYearsDuration {
            get {
                return ResourceManager.GetString("Expressions_AddYearsDuration", resourceCulture);
            }
        }
        
        public static string Expressions_AggCreateArray {
            get {
                return ResourceManager.GetString("Expressions_AggCreateArray", resourceCulture);
            }
        }
        
        public static string Expressions_All {
            get {
                return ResourceManager.GetString("Expressions_All", resourceCulture);
            }
        }
        
        public static string Expressions_And {
            get {
                return ResourceManager.GetString("Expressions_And", resourceCulture);
            }
        }
        
        public static string Expressions_Any {
            get {
                return ResourceManager.GetString("Expressions_Any", resourceCulture);
            }
        }
        
        public static string Expressions_ApproximationExponential {
            get {
                return ResourceManager.GetString("Expressions_ApproximationExponential", resourceCulture);
            }
        }
        
        public static string Expressions_ApproximationLinear {
            get {
                return ResourceManager.GetString("Expressions_ApproximationLinear", resourceCulture);
            }
        }
        
        public static string Expressions_ApproximationLogarithmic {
            get {
                return ResourceManager.GetString("Expressions_ApproximationLogarithmic", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayAverage {
            get {
                return ResourceManager.GetString("Expressions_ArrayAverage", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayContains {
            get {
                return ResourceManager.GetString("Expressions_ArrayContains", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayCount {
            get {
                return ResourceManager.GetString("Expressions_ArrayCount", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayExtract {
            get {
                return ResourceManager.GetString("Expressions_ArrayExtract", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayExtractItemsByCondition {
            get {
                return ResourceManager.GetString("Expressions_ArrayExtractItemsByCondition", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayFirst {
            get {
                return ResourceManager.GetString("Expressions_ArrayFirst", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayIntersectExtract {
            get {
                return ResourceManager.GetString("Expressions_ArrayIntersectExtract", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayIntersectNotEmpty {
            get {
                return ResourceManager.GetString("Expressions_ArrayIntersectNotEmpty", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayIntersectSize {
            get {
                return ResourceManager.GetString("Expressions_ArrayIntersectSize", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayItemSatisfy {
            get {
                return ResourceManager.GetString("Expressions_ArrayItemSatisfy", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayMax {
            get {
                return ResourceManager.GetString("Expressions_ArrayMax", resourceCulture);
            }
        }
        
        public static string Expressions_ArrayMin {
            get {
                return ResourceManager.GetString("Expressions_ArrayMin", resourceCulture);
            }
        }
        
        public static string Expressions_ArraySum {
            get {
                return ResourceManager.GetString("Expressions_ArraySum", resourceCulture);
            }
        }
        
        public static string Expressions_Average {
            get {
                return ResourceManager.GetString("Expressions_Average", resourceCulture);
            }
        }
        
        public static string Expressions_Between {
            get {
                return ResourceManager.GetString("Expressions_Between", resourceCulture);
            }
        }
        
        public static string Expressions_Case {
            get {
                return ResourceManager.GetString("Expressions_Case", resourceCulture);
            }
        }
        
        public static string Expressions_CaseSearch {
            get {
                return ResourceManager.GetString("Expressions_CaseSearch", resourceCulture);
            }
        }
        
        public static string Expressions_Catalog {
            get {
                return ResourceManager.GetString("Expressions_Catalog", resourceCulture);
            }
        }
        
        public static string Expressions_ContainerEntity {
            get {
                return ResourceManager.GetString("Expressions_ContainerEntity", resourceCulture);
            }
        }
        
        public static string Expressions_Contains {
            get {
                return ResourceManager.GetString("Expressions_Contains", resourceCulture);
            }
        }
        
        public static string Expressions_ContainsIgnoreCase {
            get {
                return ResourceManager.GetString("Expressions_ContainsIgnoreCase", resourceCulture);
            }
        }
        
        public static string Expressions_Count {
            get {
                return ResourceManager.GetString("Expressions_Count", resourceCulture);
            }
        }
        
        public static string Expressions_CreateArrayByCondition {
            get {
                return ResourceManager.GetString("Expressions_CreateArrayByCondition", resourceCulture);
            }
        }
        
        public static string Expressions_CreateArrayList {
            get {
                return ResourceManager.GetString("Expressions_CreateArrayList", resourceCulture);
            }
        }
        
        public static string Expressions_CreateByPropertyTypeList {
            get {
                return ResourceManager.GetString("Expressions_CreateByPropertyTypeList", resourceCulture);
            }
        }
        
        public static string Expressions_CreateByTypeList {
            get {
                return ResourceManager.GetString("Expressions_CreateByTypeList", resourceCulture);
            }
        }
        
        public static string Expressions_CreateReferencedList {
            get {
                return ResourceManager.GetString("Expressions_CreateReferencedList", resourceCulture);
            }
        }
        
        public static string Expressions_CreateSiblingList {
            get {
                return ResourceManager.GetString("Expressions_CreateSiblingList", resourceCulture);
            }
        }
        
        public static string Expressions_CurrentDate {
            get {
                return ResourceManager.GetString("Expressions_CurrentDate", resourceCulture);
            }
        }
        
        public static string Expressions_CurrentDateAndTime {
            get {
                return ResourceManager.GetString("Expressions_CurrentDateAndTime", resourceCulture);
            }
        }
        
        public static string Expressions_CurrentEntityContainsString {
            get {
                return ResourceManager.GetString("Expressions_CurrentEntityContainsString", resourceCulture);
            }
        }
        
        public static string Expressions_CurrentUser {
            get {
                return ResourceManager.GetString("Expressions_CurrentUser", resourceCulture);
            }
        }
    }
}
