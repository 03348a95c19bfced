namespace Dalritor.Common.Resource.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    public partial class Resources {
        
        public static string Grid_SummaryRowCaption {
            get {
                return ResourceManager.GetString("Grid_SummaryRowCaption", resourceCulture);
            }
        }
        
        public static string GroupRowCaption {
            get {
                return ResourceManager.GetString("GroupRowCaption", resourceCulture);
            }
        }
        
        public static string GroupRowCaptionShort {
            get {
                return ResourceManager.GetString("GroupRowCaptionShort", resourceCulture);
            }
        }
        
        public static string Header {
            get {
                return ResourceManager.GetString("Header", resourceCulture);
            }
        }
        
        public static string HomePage_OpenCommandCapton {
            get {
                return ResourceManager.GetString("HomePage_OpenCommandCapton", resourceCulture);
            }
        }
        
        public static string HomePage_OpenSetupCommandCapton {
            get {
                return ResourceManager.GetString("HomePage_OpenSetupCommandCapton", resourceCulture);
            }
        }
        
        public static string HomePages {
            get {
                return ResourceManager.GetString("HomePages", resourceCulture);
            }
        }
        
        public static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        public static string ImageEditor {
            get {
                return ResourceManager.GetString("ImageEditor", resourceCulture);
            }
        }
        
        public static string ImageMetaProperty_ImageDisplayName {
            get {
                return ResourceManager.GetString("ImageMetaProperty_ImageDisplayName", resourceCulture);
            }
        }
        
        public static string Images {
            get {
                return ResourceManager.GetString("Images", resourceCulture);
            }
        }
        
        public static string ImageSizeNotSpecified {
            get {
                return ResourceManager.GetString("ImageSizeNotSpecified", resourceCulture);
            }
        }
        
        public static string ImageToStringConverter_Set {
            get {
                return ResourceManager.GetString("ImageToStringConverter_Set", resourceCulture);
            }
        }
        
        public static string ImportCommand_Caption {
            get {
                return ResourceManager.GetString("ImportCommand_Caption", resourceCulture);
            }
        }
        
        public static string ImportDataFromAlfaSalaryCommandCaption {
            get {
                return ResourceManager.GetString("ImportDataFromAlfaSalaryCommandCaption", resourceCulture);
            }
        }
        
        public static string ImportPlanAppCommand_Caption {
            get {
                return ResourceManager.GetString("ImportPlanAppCommand_Caption", resourceCulture);
            }
        }
        
        public static string ImpossibleCopyReferenceForManyDocuments {
            get {
                return ResourceManager.GetString("ImpossibleCopyReferenceForManyDocuments", resourceCulture);
            }
        }
        
        public static string IndexSettingsEditor_Caption {
            get {
                return ResourceManager.GetString("IndexSettingsEditor_Caption", resourceCulture);
            }
        }
        
        public static string InfoGrid_Between {
            get {
                return ResourceManager.GetString("InfoGrid_Between", resourceCulture);
            }
        }
        
        public static string InfoGrid_Containes {
            get {
                return ResourceManager.GetString("InfoGrid_Containes", resourceCulture);
            }
        }
        
        public static string InfoGrid_DoesNotContain {
            get {
                return ResourceManager.GetString("InfoGrid_DoesNotContain", resourceCulture);
            }
        }
        
        public static string InfoGrid_EndsWith {
            get {
                return ResourceManager.GetString("InfoGrid_EndsWith", resourceCulture);
            }
        }
        
        public static string InfoGrid_EqualTo {
            get {
                return ResourceManager.GetString("InfoGrid_EqualTo", resourceCulture);
            }
        }
        
        public static string InfoGrid_GreaterThan {
            get {
                return ResourceManager.GetString("InfoGrid_GreaterThan", resourceCulture);
            }
        }
        
        public static string InfoGrid_GreaterThanOrEqualTo {
            get {
                return ResourceManager.GetString("InfoGrid_GreaterThanOrEqualTo", resourceCulture);
            }
        }
        
        public static string InfoGrid_IsEmpty {
            get {
                return ResourceManager.GetString("InfoGrid_IsEmpty", resourceCulture);
            }
        }
        
        public static string InfoGrid_IsNull {
            get {
                return ResourceManager.GetString("InfoGrid_IsNull", resourceCulture);
            }
        }
        
        public static string InfoGrid_LessThan {
            get {
                return ResourceManager.GetString("InfoGrid_LessThan", resourceCulture);
            }
        }
        
        public static string InfoGrid_LessThanOrEqualTo {
            get {
                return ResourceManager.GetString("InfoGrid_LessThanOrEqualTo", resourceCulture);
            }
        }
        
        public static string InfoGrid_NoFilter {
            get {
                return ResourceManager.GetString("InfoGrid_NoFilter", resourceCulture);
            }
        }
        
        public static string InfoGrid_NotBetween {
            get {
                return ResourceManager.GetString("InfoGrid_NotBetween", resourceCulture);
            }
        }
        
        public static string InfoGrid_NotEqualTo {
            get {
                return ResourceManager.GetString("InfoGrid_NotEqualTo", resourceCulture);
            }
        }
        
        public static string InfoGrid_NotIsEmpty {
            get {
                return ResourceManager.GetString("InfoGrid_NotIsEmpty", resourceCulture);
            }
        }
        
        public static string InfoGrid_NotIsNull {
            get {
                return ResourceManager.GetString("InfoGrid_NotIsNull", resourceCulture);
            }
        }
        
        public static string InfoGrid_StartsWith {
            get {
                return ResourceManager.GetString("InfoGrid_StartsWith", resourceCulture);
            }
        }
        
        public static string InsertPartOfLengthyObject {
            get {
                return ResourceManager.GetString("InsertPartOfLengthyObject", resourceCulture);
            }
        }
        
        public static string InstallAikiOnAikiCommand_Caption {
            get {
                return ResourceManager.GetString("InstallAikiOnAikiCommand_Caption", resourceCulture);
            }
        }
        
        public static string InstallAikiOnAircraftCommand_Caption {
            get {
                return ResourceManager.GetString("InstallAikiOnAircraftCommand_Caption", resourceCulture);
            }
        }
        
        public static string Instruction_Set {
            get {
                return ResourceManager.GetString("Instruction_Set", resourceCulture);
            }
        }
        
        public static string Instructions_DialogCaption {
            get {
                return ResourceManager.GetString("Instructions_DialogCaption", resourceCulture);
            }
        }
        
        public static string Instructions_EmptyInstructionWarningText {
            get {
                return ResourceManager.GetString("Instructions_EmptyInstructionWarningText", resourceCulture);
            }
        }
        
        public static string Instructions_InstructionCaption {
            get {
                return ResourceManager.GetString("Instructions_InstructionCaption", resourceCulture);
            }
        }
        
        public static string Instructions_InstructionsCaption {
            get {
                return ResourceManager.GetString("Instructions_InstructionsCaption", resourceCulture);
            }
        }
        
        public static string Int16Caption {
            get {
                return ResourceManager.GetString("Int16Caption", resourceCulture);
            }
        }
        
        public static string Int32Caption {
            get {
                return ResourceManager.GetString("Int32Caption", resourceCulture);
            }
        }
        
        public static string Int64Caption {
            get {
                return ResourceManager.GetString("Int64Caption", resourceCulture);
            }
        }
        
        public static string interactive_plan {
            get {
                return ResourceManager.GetString("interactive_plan", resourceCulture);
            }
        }
        
        public static string InteractiveProcessPlanningCommand_Caption {
            get {
                return ResourceManager.GetString("InteractiveProcessPlanningCommand_Caption", resourceCulture);
            }
        }
        
        public static string InternalEMail_UnreadMessages {
            get {
                return ResourceManager.GetString("InternalEMail_UnreadMessages", resourceCulture);
            }
        }
        
        public static string InternalEmailViewer_Caption {
            get {
                return ResourceManager.GetString("InternalEmailViewer_Caption", resourceCulture);
            }
        }
        
        public static string InterprocessFailedToFindObject {
            get {
                return ResourceManager.GetString("InterprocessFailedToFindObject", resourceCulture);
            }
        }
        
        public static string InterprocessGUIDConversionFailure {
            get {
                return ResourceManager.GetString("InterprocessGUIDConversionFailure", resourceCulture);
            }
        }
        
        public static string InvalidConnectionData {
            get {
                return ResourceManager.GetString("InvalidConnectionData", resourceCulture);
            }
        }
        
        public static string InvalidEntities {
            get {
                return ResourceManager.GetString("InvalidEntities", resourceCulture);
            }
        }
        
        public static string InvalidPublicationSignature {
            get {
                return ResourceManager.GetString("InvalidPublicationSignature", resourceCulture);
            }
        }
        
        public static string InvalidSubscriptionSignature {
            get {
                return ResourceManager.GetString("InvalidSubscriptionSignature", resourceCulture);
            }
        }
        
        public static string InvalidTypeDisplayNameMessage {
            get {
                return ResourceManager.GetString("InvalidTypeDisplayNameMessage", resourceCulture);
            }
        }
        
        public static string IsDefault {
            get {
                return ResourceManager.GetString("IsDefault", resourceCulture);
            }
        }
        
        public static string LastSuccessSyncMessage {
            get {
                return ResourceManager.GetString("LastSuccessSyncMessage", resourceCulture);
            }
        }
        
        public static string Latitude {
            get {
                return ResourceManager.GetString("Latitude", resourceCulture);
            }
        }
        
        public static string LayerCodeMustBeUnique {
            get {
                return ResourceManager.GetString("LayerCodeMustBeUnique", resourceCulture);
            }
        }
        
        public static string LayerCodeRequired {
            get {
                return ResourceManager.GetString("LayerCodeRequired", resourceCulture);
            }
        }
        
        public static string LayerNameMustBeUnique {
            get {
                return ResourceManager.GetString("LayerNameMustBeUnique", resourceCulture);
            }
        }
        
        public static string LayerNameReq {
            get {
                return ResourceManager.GetString("LayerNameReq", resourceCulture);
            }
        }
        
        public static string LayersSetup_Caption {
            get {
                return ResourceManager.GetString("LayersSetup_Caption", resourceCulture);
            }
        }
        
        public static string LazyCalculation {
            get {
                return ResourceManager.GetString("LazyCalculation", resourceCulture);
            }
        }
        
        public static string LinksToObjects {
            get {
                return ResourceManager.GetString("LinksToObjects", resourceCulture);
            }
        }
        
        public static string LinkToObject {
            get {
                return ResourceManager.GetString("LinkToObject", resourceCulture);
            }
        }
        
        public static string ListView {
            get {
                return ResourceManager.GetString("ListView", resourceCulture);
            }
        }
        
        public static string ListViewForm_NotSet {
            get {
                return ResourceManager.GetString("ListViewForm_NotSet", resourceCulture);
            }
        }
        
        public static string ListViewFormSet {
            get {
                return ResourceManager.GetString("ListViewFormSet", resourceCulture);
            }
        }
        
        public static string ListViewFormSettings_Inactive {
            get {
                return ResourceManager.GetString("ListViewFormSettings_Inactive", resourceCulture);
            }
        }
        
        public static string ListViews {
            get {
                return ResourceManager.GetString("ListViews", resourceCulture);
            }
        }
        
        public static string ListViewSettings {
            get {
                return ResourceManager.GetString("ListViewSettings", resourceCulture);
            }
        }
        
        public static string ListViewSettings_CopySuffix {
            get {
                return ResourceManager.GetString("ListViewSettings_CopySuffix", resourceCulture);
            }
        }
        
        public static string ListViewSettings_DefaultCaption {
            get {
                return ResourceManager.GetString("ListViewSettings_DefaultCaption", resourceCulture);
            }
        }
        
        public static string ListViewSettings_Inactive {
            get {
                return ResourceManager.GetString("ListViewSettings_Inactive", resourceCulture);
            }
        }
        
        public static string ListViewSettingsForType {
            get {
                return ResourceManager.GetString("ListViewSettingsForType", resourceCulture);
            }
        }
        
        public static string ListViewSettingsListForm_RemoveWithDependencies {
            get {
                return ResourceManager.GetString("ListViewSettingsListForm_RemoveWithDependencies", resourceCulture);
            }
        }
        
        public static string LoadConfigurationError {
            get {
                return ResourceManager.GetString("LoadConfigurationError", resourceCulture);
            }
        }
        
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        public static string LocalizedStringParser_CorruptedString {
            get {
                return ResourceManager.GetString("LocalizedStringParser_CorruptedString", resourceCulture);
            }
        }
        
        public static string LocalizedStringParser_InvalidSeparatorNumber {
            get {
                return ResourceManager.GetString("LocalizedStringParser_InvalidSeparatorNumber", resourceCulture);
            }
        }
        
        public static string LogAction_StateChecked {
            get {
                return ResourceManager.GetString("LogAction_StateChecked", resourceCulture);
            }
        }
        
        public static string LogAction_StateUnchecked {
            get {
                return ResourceManager.GetString("LogAction_StateUnchecked", resourceCulture);
            }
        }
        
        public static string LogCaption {
            get {
                return ResourceManager.GetString("LogCaption", resourceCulture);
            }
        }
        
        public static string LogEntry_MaxLogCount {
            get {
                return ResourceManager.GetString("LogEntry_MaxLogCount", resourceCulture);
            }
        }
        
        public static string LoggingCaption {
            get {
                return ResourceManager.GetString("LoggingCaption", resourceCulture);
            }
        }
        
        public static string LogJournal_DocumentAction {
            get {
                return ResourceManager.GetString("LogJournal_DocumentAction", resourceCulture);
            }
        }
        
        public static string LogJournal_ReportTemplate {
            get {
                return ResourceManager.GetString("LogJournal_ReportTemplate", resourceCulture);
            }
        }
        
        public static string LogMessage_AddDocument {
            get {
                return ResourceManager.GetString("LogMessage_AddDocument", resourceCulture);
            }
        }
        
        public static string LogMessage_AddDocumentFromGeneration {
            get {
                return ResourceManager.GetString("LogMessage_AddDocumentFromGeneration", resourceCulture);
            }
        }
        
        public static string LogMessage_AddEntity {
            get {
                return ResourceManager.GetString("LogMessage_AddEntity", resourceCulture);
            }
        }
        
        public static string LogMessage_AddEntityType {
            get {
                return ResourceManager.GetString("LogMessage_AddEntityType", resourceCulture);
            }
        }
        
        public static string LogMessage_AddGroup {
            get {
                return ResourceManager.GetString("LogMessage_AddGroup", resourceCulture);
            }
        }
        
        public static string LogMessage_AddReference {
            get {
                return ResourceManager.GetString("LogMessage_AddReference", resourceCulture);
            }
        }
        
        public static string LogMessage_AddReportTemplate {
            get {
                return ResourceManager.GetString("LogMessage_AddReportTemplate", resourceCulture);
            }
        }
        
        public static string LogMessage_AddUser {
            get {
                return ResourceManager.GetString("LogMessage_AddUser", resourceCulture);
            }
        }
        
        public static string LogMessage_CancelAddType {
            get {
                return ResourceManager.GetString("LogMessage_CancelAddType", resourceCulture);
            }
        }
        
        public static string LogMessage_ChangePassword {
            get {
                return ResourceManager.GetString("LogMessage_ChangePassword", resourceCulture);
            }
        }
        
        public static string LogMessage_Connect {
            get {
                return ResourceManager.GetString("LogMessage_Connect", resourceCulture);
            }
        }
        
        public static string LogMessage_DeleteDocument {
            get {
                return ResourceManager.GetString("LogMessage_DeleteDocument", resourceCulture);
            }
        }
        
        public static string LogMessage_DeleteEntity {
            get {
                return ResourceManager.GetString("LogMessage_DeleteEntity", resourceCulture);
            }
        }
        
        public static string LogMessage_DeleteEntityType {
            get {
                return ResourceManager.GetString("LogMessage_DeleteEntityType", resourceCulture);
            }
        }
        
        public static string LogMessage_DeleteGroup {
            get {
                return ResourceManager.GetString("LogMessage_DeleteGroup", resourceCulture);
            }
        }
        
        public static string LogMessage_DeleteUser {
            get {
                return ResourceManager.GetString("LogMessage_DeleteUser", resourceCulture);
            }
        }
        
        public static string LogMessage_DeleteView {
            get {
                return ResourceManager.GetString("LogMessage_DeleteView", resourceCulture);
            }
        }
        
        public static string LogMessage_Disconnect {
            get {
                return ResourceManager.GetString("LogMessage_Disconnect", resourceCulture);
            }
        }
        
        public static string LogMessage_EditDocument {
            get {
                return ResourceManager.GetString("LogMessage_EditDocument", resourceCulture);
            }
        }
        
        public static string LogMessage_EditEntity {
            get {
                return ResourceManager.GetString("LogMessage_EditEntity", resourceCulture);
            }
        }
        
        public static string LogMessage_EditEntityType {
            get {
                return ResourceManager.GetString("LogMessage_EditEntityType", resourceCulture);
            }
        }
        
        public static string LogMessage_EditGroup {
            get {
                return ResourceManager.GetString("LogMessage_EditGroup", resourceCulture);
            }
        }
        
        public static string LogMessage_EditReportTemplate {
            get {
                return ResourceManager.GetString("LogMessage_EditReportTemplate", resourceCulture);
            }
        }
        
        public static string LogMessage_EditUser {
            get {
                return ResourceManager.GetString("LogMessage_EditUser", resourceCulture);
            }
        }
        
        public static string LogMessage_ExcelImport {
            get {
                return ResourceManager.GetString("LogMessage_ExcelImport", resourceCulture);
            }
        }
        
        public static string LogMessage_ExcelImportStart {
            get {
                return ResourceManager.GetString("LogMessage_ExcelImportStart", resourceCulture);
            }
        }
        
        public static string LogMessage_GenerateReport {
            get {
                return ResourceManager.GetString("LogMessage_GenerateReport", resourceCulture);
            }
        }
        
        public static string LogMessage_GetEnvironmentMessage {
            get {
                return ResourceManager.GetString("LogMessage_GetEnvironmentMessage", resourceCulture);
            }
        }
        
        public static string LogMessage_Imported {
            get {
                return ResourceManager.GetString("LogMessage_Imported", resourceCulture);
            }
        }
        
        public static string LogMessage_ImportStart {
            get {
                return ResourceManager.GetString("LogMessage_ImportStart", resourceCulture);
            }
        }
        
        public static string LogMessage_InType {
            get {
                return ResourceManager.GetString("LogMessage_InType", resourceCulture);
            }
        }
        
        public static string LogMessage_OpenDocument {
            get {
                return ResourceManager.GetString("LogMessage_OpenDocument", resourceCulture);
            }
        }
        
        public static string LogMessage_PasteDocumenDescriptionFormat {
            get {
                return ResourceManager.GetString("LogMessage_PasteDocumenDescriptionFormat", resourceCulture);
            }
        }
        
        public static string LogMessage_PasteDocument {
            get {
                return ResourceManager.GetString("LogMessage_PasteDocument", resourceCulture);
            }
        }
        
        public static string LogMessage_PasteDocument1 {
            get {
                return ResourceManager.GetString("LogMessage_PasteDocument1", resourceCulture);
            }
        }
        
        public static string LogMessage_PrintDocument {
            get {
                return ResourceManager.GetString("LogMessage_PrintDocument", resourceCulture);
            }
        }
        
        public static string LogMessage_RemoveReference {
            get {
                return ResourceManager.GetString("LogMessage_RemoveReference", resourceCulture);
            }
        }
        
        public static string LogMessage_RemoveReportTemplate {
            get {
                return ResourceManager.GetString("LogMessage_RemoveReportTemplate", resourceCulture);
            }
        }
        
        public static string LogMessage_SaveReport {
            get {
                return ResourceManager.GetString("LogMessage_SaveReport", resourceCulture);
            }
        }
        
        public static string LogMessage_SaveReportForEntity {
            get {
                return ResourceManager.GetString("LogMessage_SaveReportForEntity", resourceCulture);
            }
        }
        
        public static string LogMessage_SaveView {
            get {
                return ResourceManager.GetString("LogMessage_SaveView", resourceCulture);
            }
        }
        
        public static string LogMessage_SetToUser {
            get {
                return ResourceManager.GetString("LogMessage_SetToUser", resourceCulture);
            }
        }
        
        public static string LogMessage_TxtImport {
            get {
                return ResourceManager.GetString("LogMessage_TxtImport", resourceCulture);
            }
        }
        
        public static string LogMessage_TxtImportStart {
            get {
                return ResourceManager.GetString("LogMessage_TxtImportStart", resourceCulture);
            }
        }
        
        public static string LogMessage_UpLoadDocument {
            get {
                return ResourceManager.GetString("LogMessage_UpLoadDocument", resourceCulture);
            }
        }
        
        public static string LogMessage_UpSetOfUser {
            get {
                return ResourceManager.GetString("LogMessage_UpSetOfUser", resourceCulture);
            }
        }
        
        public static string LogModule_ChangeLog {
            get {
                return ResourceManager.GetString("LogModule_ChangeLog", resourceCulture);
            }
        }
        
        public static string LogModule_GeneralChangeLog {
            get {
                return ResourceManager.GetString("LogModule_GeneralChangeLog", resourceCulture);
            }
        }
        
        public static string LogModule_ModuleName {
            get {
                return ResourceManager.GetString("LogModule_ModuleName", resourceCulture);
            }
        }
        
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        public static string LogViewControl_Export {
            get {
                return ResourceManager.GetString("LogViewControl_Export", resourceCulture);
            }
        }
        
        public static string LogViewControl_ExportChangeLog {
            get {
                return ResourceManager.GetString("LogViewControl_ExportChangeLog", resourceCulture);
            }
        }
        
        public static string LogViewControl_Files {
            get {
                return ResourceManager.GetString("LogViewControl_Files", resourceCulture);
            }
        }
        
        public static string LogViewControl_MainMode {
            get {
                return ResourceManager.GetString("LogViewControl_MainMode", resourceCulture);
            }
        }
        
        public static string LogViewControl_RefreshableMode {
            get {
                return ResourceManager.GetString("LogViewControl_RefreshableMode", resourceCulture);
            }
        }
        
        public static string LogViewControl_ShowForAllObjects {
            get {
                return ResourceManager.GetString("LogViewControl_ShowForAllObjects", resourceCulture);
            }
        }
        
        public static string LogViewUltraListViewMainColumnText {
            get {
                return ResourceManager.GetString("LogViewUltraListViewMainColumnText", resourceCulture);
            }
        }
        
        public static string LogViewUltraListViewSubItemColumn1Text {
            get {
                return ResourceManager.GetString("LogViewUltraListViewSubItemColumn1Text", resourceCulture);
            }
        }
        
        public static string LogViewUltraListViewSubItemColumn2Text {
            get {
                return ResourceManager.GetString("LogViewUltraListViewSubItemColumn2Text", resourceCulture);
            }
        }
        
        public static string Longitude {
            get {
                return ResourceManager.GetString("Longitude", resourceCulture);
            }
        }
        
        public static string MainTree_Profile {
            get {
                return ResourceManager.GetString("MainTree_Profile", resourceCulture);
            }
        }
        
        public static string MakeIzdelieAsNeresursnoe_Caption {
            get {
                return ResourceManager.GetString("MakeIzdelieAsNeresursnoe_Caption", resourceCulture);
            }
        }
        
        public static string MakeIzdelieAsNeresursnoe_DoConvertToItemWithoutResourceQuestion {
            get {
                return ResourceManager.GetString("MakeIzdelieAsNeresursnoe_DoConvertToItemWithoutResourceQuestion", resourceCulture);
            }
        }
        
        public static string MakeIzdelieAsResursnoe_Caption {
            get {
                return ResourceManager.GetString("MakeIzdelieAsResursnoe_Caption", resourceCulture);
            }
        }
        
        public static string MakeIzdelieAsResursnoe_DoConvertToItemWithResourceQuestion {
            get {
                return ResourceManager.GetString("MakeIzdelieAsResursnoe_DoConvertToItemWithResourceQuestion", resourceCulture);
            }
        }
        
        public static string MakeReport {
            get {
                return ResourceManager.GetString("MakeReport", resourceCulture);
            }
        }
        
        public static string MandatoryMetaProperty_DbFieldMandatory {
            get {
                return ResourceManager.GetString("MandatoryMetaProperty_DbFieldMandatory", resourceCulture);
            }
        }
        
        public static string MandatoryPropertySetValue_Confirmation {
            get {
                return ResourceManager.GetString("MandatoryPropertySetValue_Confirmation", resourceCulture);
            }
        }
        
        public static string MandatoryPropertySetValue_UnableModifyMandatoryPropertyValuesWithoutProvideStructure {
            get {
                return ResourceManager.GetString("MandatoryPropertySetValue_UnableModifyMandatoryPropertyValuesWithoutProvideStructure", resourceCulture);
            }
        }
        
        public static string MapCaption {
            get {
                return ResourceManager.GetString("MapCaption", resourceCulture);
            }
        }
        
        public static string MapControl_DefaultMapExistFault {
            get {
                return ResourceManager.GetString("MapControl_DefaultMapExistFault", resourceCulture);
            }
        }
        
        public static string MapControl_EmptyMapWarning {
            get {
                return ResourceManager.GetString("MapControl_EmptyMapWarning", resourceCulture);
            }
        }
        
        public static string MapControl_FilterLabel {
            get {
                return ResourceManager.GetString("MapControl_FilterLabel", resourceCulture);
            }
        }
        
        public static string MapControl_NameRowName {
            get {
                return ResourceManager.GetString("MapControl_NameRowName", resourceCulture);
            }
        }
        
        public static string MapControl_ObjectsAreNotFound {
            get {
                return ResourceManager.GetString("MapControl_ObjectsAreNotFound", resourceCulture);
            }
        }
        
        public static string MapFileTypesFilter {
            get {
                return ResourceManager.GetString("MapFileTypesFilter", resourceCulture);
            }
        }
        
        public static string MapInactiveStatus {
            get {
                return ResourceManager.GetString("MapInactiveStatus", resourceCulture);
            }
        }
        
        public static string MapModuleSOCaption {
            get {
                return ResourceManager.GetString("MapModuleSOCaption", resourceCulture);
            }
        }
        
        public static string MapNameReq {
            get {
                return ResourceManager.GetString("MapNameReq", resourceCulture);
            }
        }
        
        public static string MapNoLayersError {
            get {
                return ResourceManager.GetString("MapNoLayersError", resourceCulture);
            }
        }
        
        public static string MapSetup_Caption {
            get {
                return ResourceManager.GetString("MapSetup_Caption", resourceCulture);
            }
        }
        
        public static string MaxLengthMetaProperty_DbLengthLesser {
            get {
                return ResourceManager.GetString("MaxLengthMetaProperty_DbLengthLesser", resourceCulture);
            }
        }
        
        public static string Menu_EntityEditorItem {
            get {
                return ResourceManager.GetString("Menu_EntityEditorItem", resourceCulture);
            }
        }
        
        public static string Menu_FavoriteItem {
            get {
                return ResourceManager.GetString("Menu_FavoriteItem", resourceCulture);
            }
        }
        
        public static string Menu_ProfileItem {
            get {
                return ResourceManager.GetString("Menu_ProfileItem", resourceCulture);
            }
        }
        
        public static string Menu_ProfilesItem {
            get {
                return ResourceManager.GetString("Menu_ProfilesItem", resourceCulture);
            }
        }
        
        public static string Menu_ReportItem {
            get {
                return ResourceManager.GetString("Menu_ReportItem", resourceCulture);
            }
        }
        
        public static string Message_ApplicationNewVersionAvailable {
            get {
                return ResourceManager.GetString("Message_ApplicationNewVersionAvailable", resourceCulture);
            }
        }
        
        public static string Message_AskForModify {
            get {
                return ResourceManager.GetString("Message_AskForModify", resourceCulture);
            }
        }
        
        public static string Message_CannotRemoveProcess {
            get {
                return ResourceManager.GetString("Message_CannotRemoveProcess", resourceCulture);
            }
        }
        
        public static string Message_ChooseDocumentationType {
            get {
                return ResourceManager.GetString("Message_ChooseDocumentationType", resourceCulture);
            }
        }
        
        public static string Message_CollectingData {
            get {
                return ResourceManager.GetString("Message_CollectingData", resourceCulture);
            }
        }
        
        public static string Message_CommmandExecutionInProgress {
            get {
                return ResourceManager.GetString("Message_CommmandExecutionInProgress", resourceCulture);
            }
        }
        
        public static string Message_Copying {
            get {
                return ResourceManager.GetString("Message_Copying", resourceCulture);
            }
        }
        
        public static string Message_DictionaryFiltering {
            get {
                return ResourceManager.GetString("Message_DictionaryFiltering", resourceCulture);
            }
        }
        
        public static string Message_GeneratingReport {
            get {
                return ResourceManager.GetString("Message_GeneratingReport", resourceCulture);
            }
        }
        
        public static string Message_NoPatterns {
            get {
                return ResourceManager.GetString("Message_NoPatterns", resourceCulture);
            }
        }
        
        public static string Message_ObjectsAbsent {
            get {
                return ResourceManager.GetString("Message_ObjectsAbsent", resourceCulture);
            }
        }
        
        public static string Message_ProcessFinished {
            get {
                return ResourceManager.GetString("Message_ProcessFinished", resourceCulture);
            }
        }
        
        public static string Message_ProcessNotStarted {
            get {
                return ResourceManager.GetString("Message_ProcessNotStarted", resourceCulture);
            }
        }
        
        public static string Message_Progress_CheckingApplicationUpdates {
            get {
                return ResourceManager.GetString("Message_Progress_CheckingApplicationUpdates", resourceCulture);
            }
        }
        
        public static string Message_Progress_LoadingApplicationUpdates {
            get {
                return ResourceManager.GetString("Message_Progress_LoadingApplicationUpdates", resourceCulture);
            }
        }
        
        public static string Message_RefreshingProcess {
            get {
                return ResourceManager.GetString("Message_RefreshingProcess", resourceCulture);
            }
        }
        
        public static string Message_SearchingEntities {
            get {
                return ResourceManager.GetString("Message_SearchingEntities", resourceCulture);
            }
        }
        
        public static string Message_SelectAlternateWork {
            get {
                return ResourceManager.GetString("Message_SelectAlternateWork", resourceCulture);
            }
        }
        
        public static string Message_SelectAssembly {
            get {
                return ResourceManager.GetString("Message_SelectAssembly", resourceCulture);
            }
        }
        
        public static string Message_SelectProcessType {
            get {
                return ResourceManager.GetString("Message_SelectProcessType", resourceCulture);
            }
        }
        
        public static string Message_SelectRealGPA {
            get {
                return ResourceManager.GetString("Message_SelectRealGPA", resourceCulture);
            }
        }
        
        public static string Message_SelectRealProcess {
            get {
                return ResourceManager.GetString("Message_SelectRealProcess", resourceCulture);
            }
        }
        
        public static string Message_SelectStandardProcess {
            get {
                return ResourceManager.GetString("Message_SelectStandardProcess", resourceCulture);
            }
        }
        
        public static string Message_SelectStandardWork {
            get {
                return ResourceManager.GetString("Message_SelectStandardWork", resourceCulture);
            }
        }
        
        public static string Message_SelectSubprocess {
            get {
                return ResourceManager.GetString("Message_SelectSubprocess", resourceCulture);
            }
        }
        
        public static string Message_SelectTemplateWork {
            get {
                return ResourceManager.GetString("Message_SelectTemplateWork", resourceCulture);
            }
        }
        
        public static string Message_StartingProcess {
            get {
                return ResourceManager.GetString("Message_StartingProcess", resourceCulture);
            }
        }
        
        public static string Message_TemplateWorkNotFound {
            get {
                return ResourceManager.GetString("Message_TemplateWorkNotFound", resourceCulture);
            }
        }
        
        public static string Message_TypeFiltering {
            get {
                return ResourceManager.GetString("Message_TypeFiltering", resourceCulture);
            }
        }
        
        public static string MessageModule_MessageHasBeenSent {
            get {
                return ResourceManager.GetString("MessageModule_MessageHasBeenSent", resourceCulture);
            }
        }
        
        public static string MessageModule_TrimMessageWarning {
            get {
                return ResourceManager.GetString("MessageModule_TrimMessageWarning", resourceCulture);
            }
        }
        
        public static string Messages_AskForTypeEditor {
            get {
                return ResourceManager.GetString("Messages_AskForTypeEditor", resourceCulture);
            }
        }
        
        public static string Messages_CantGetCurrentEmployee {
            get {
                return ResourceManager.GetString("Messages_CantGetCurrentEmployee", resourceCulture);
            }
        }
        
        public static string Messages_CommentHeader {
            get {
                return ResourceManager.GetString("Messages_CommentHeader", resourceCulture);
            }
        }
    }
}
