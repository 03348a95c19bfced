namespace Dalritor.Common.Resource.Properties {
    public partial class Resources {
        
        public static string CommandName_ShowRepairProcessesOnPlan {
            get {
                return ResourceManager.GetString("CommandName_ShowRepairProcessesOnPlan", resourceCulture);
            }
        }
        
        public static string CommandNeedsSaveChangesWarning {
            get {
                return ResourceManager.GetString("CommandNeedsSaveChangesWarning", resourceCulture);
            }
        }
        
        public static string Common_Error {
            get {
                return ResourceManager.GetString("Common_Error", resourceCulture);
            }
        }
        
        public static string Common_Information {
            get {
                return ResourceManager.GetString("Common_Information", resourceCulture);
            }
        }
        
        public static string ComparerCaption {
            get {
                return ResourceManager.GetString("ComparerCaption", resourceCulture);
            }
        }
        
        public static string CompareSOCaption {
            get {
                return ResourceManager.GetString("CompareSOCaption", resourceCulture);
            }
        }
        
        public static string CompileErrorMessage {
            get {
                return ResourceManager.GetString("CompileErrorMessage", resourceCulture);
            }
        }
        
        public static string CompileErrorMessage1 {
            get {
                return ResourceManager.GetString("CompileErrorMessage1", resourceCulture);
            }
        }
        
        public static string ComponentIsNotActive {
            get {
                return ResourceManager.GetString("ComponentIsNotActive", resourceCulture);
            }
        }
        
        public static string ConfigurationService_CataogDontExist {
            get {
                return ResourceManager.GetString("ConfigurationService_CataogDontExist", resourceCulture);
            }
        }
        
        public static string ConfigurationService_ChangeUICultureWarning {
            get {
                return ResourceManager.GetString("ConfigurationService_ChangeUICultureWarning", resourceCulture);
            }
        }
        
        public static string ConfigurationServices_PositiveInterval {
            get {
                return ResourceManager.GetString("ConfigurationServices_PositiveInterval", resourceCulture);
            }
        }
        
        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        
        public static string ConnectionSettingsCaption {
            get {
                return ResourceManager.GetString("ConnectionSettingsCaption", resourceCulture);
            }
        }
        
        public static string ContextFilterEditor_CloseButtonCaption {
            get {
                return ResourceManager.GetString("ContextFilterEditor_CloseButtonCaption", resourceCulture);
            }
        }
        
        public static string ConvertTipovoeNeresursnoeToResursnoeIzdelieCommand_Caption {
            get {
                return ResourceManager.GetString("ConvertTipovoeNeresursnoeToResursnoeIzdelieCommand_Caption", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap copy_16 {
            get {
                object obj = ResourceManager.GetObject("copy_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CopyReference {
            get {
                return ResourceManager.GetString("CopyReference", resourceCulture);
            }
        }
        
        public static string CouldNotDeleteEntityTypeUsedInCode {
            get {
                return ResourceManager.GetString("CouldNotDeleteEntityTypeUsedInCode", resourceCulture);
            }
        }
        
        public static string CreateAandC_Caption {
            get {
                return ResourceManager.GetString("CreateAandC_Caption", resourceCulture);
            }
        }
        
        public static string CreateCertificateCommand_Caption {
            get {
                return ResourceManager.GetString("CreateCertificateCommand_Caption", resourceCulture);
            }
        }
        
        public static string CreatedObjectDoesNotMatchFilter {
            get {
                return ResourceManager.GetString("CreatedObjectDoesNotMatchFilter", resourceCulture);
            }
        }
        
        public static string CreateLisFunction_RootCatalog {
            get {
                return ResourceManager.GetString("CreateLisFunction_RootCatalog", resourceCulture);
            }
        }
        
        public static string CreateRepairList_Caption {
            get {
                return ResourceManager.GetString("CreateRepairList_Caption", resourceCulture);
            }
        }
        
        public static string CreateRepairList_StandardNotFound {
            get {
                return ResourceManager.GetString("CreateRepairList_StandardNotFound", resourceCulture);
            }
        }
        
        public static string CreateStandardCertificateCommand_Caption {
            get {
                return ResourceManager.GetString("CreateStandardCertificateCommand_Caption", resourceCulture);
            }
        }
        
        public static string CreateTechnologyDoc_Caption {
            get {
                return ResourceManager.GetString("CreateTechnologyDoc_Caption", resourceCulture);
            }
        }
        
        public static string CreateTechnologyInstructionDoc_Caption {
            get {
                return ResourceManager.GetString("CreateTechnologyInstructionDoc_Caption", resourceCulture);
            }
        }
        
        public static string CreateTehnologicheskoeUkazanie {
            get {
                return ResourceManager.GetString("CreateTehnologicheskoeUkazanie", resourceCulture);
            }
        }
        
        public static string CurrentModelSuccessfullyWrittenTo {
            get {
                return ResourceManager.GetString("CurrentModelSuccessfullyWrittenTo", resourceCulture);
            }
        }
        
        public static string CustomEntityTypesCaption {
            get {
                return ResourceManager.GetString("CustomEntityTypesCaption", resourceCulture);
            }
        }
        
        public static string CustomTextBoxContextMenu_MenuItemTextCopy {
            get {
                return ResourceManager.GetString("CustomTextBoxContextMenu_MenuItemTextCopy", resourceCulture);
            }
        }
        
        public static string CustomTextBoxContextMenu_MenuItemTextCut {
            get {
                return ResourceManager.GetString("CustomTextBoxContextMenu_MenuItemTextCut", resourceCulture);
            }
        }
        
        public static string CustomTextBoxContextMenu_MenuItemTextDelete {
            get {
                return ResourceManager.GetString("CustomTextBoxContextMenu_MenuItemTextDelete", resourceCulture);
            }
        }
        
        public static string CustomTextBoxContextMenu_MenuItemTextPaste {
            get {
                return ResourceManager.GetString("CustomTextBoxContextMenu_MenuItemTextPaste", resourceCulture);
            }
        }
        
        public static string CustomTextBoxContextMenu_MenuItemTextSelectAll {
            get {
                return ResourceManager.GetString("CustomTextBoxContextMenu_MenuItemTextSelectAll", resourceCulture);
            }
        }
        
        public static string CustomTextBoxContextMenu_MenuItemTextUndo {
            get {
                return ResourceManager.GetString("CustomTextBoxContextMenu_MenuItemTextUndo", resourceCulture);
            }
        }
        
        public static string CustomTextBoxContextMenu_SpecialSymbolsMenuItemText {
            get {
                return ResourceManager.GetString("CustomTextBoxContextMenu_SpecialSymbolsMenuItemText", resourceCulture);
            }
        }
        
        public static string DataPresenterControl_AddRecord {
            get {
                return ResourceManager.GetString("DataPresenterControl_AddRecord", resourceCulture);
            }
        }
        
        public static string DataPresenterControl_EditRecord {
            get {
                return ResourceManager.GetString("DataPresenterControl_EditRecord", resourceCulture);
            }
        }
        
        public static string DataPresenterControl_SelectTheRecord {
            get {
                return ResourceManager.GetString("DataPresenterControl_SelectTheRecord", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string DateCaption {
            get {
                return ResourceManager.GetString("DateCaption", resourceCulture);
            }
        }
        
        public static string DateTime_Day {
            get {
                return ResourceManager.GetString("DateTime_Day", resourceCulture);
            }
        }
        
        public static string DateTime_Estimated {
            get {
                return ResourceManager.GetString("DateTime_Estimated", resourceCulture);
            }
        }
        
        public static string DateTime_Hour {
            get {
                return ResourceManager.GetString("DateTime_Hour", resourceCulture);
            }
        }
        
        public static string DateTime_Min {
            get {
                return ResourceManager.GetString("DateTime_Min", resourceCulture);
            }
        }
        
        public static string DateTime_Sec {
            get {
                return ResourceManager.GetString("DateTime_Sec", resourceCulture);
            }
        }
        
        public static string DateTimeCaption {
            get {
                return ResourceManager.GetString("DateTimeCaption", resourceCulture);
            }
        }
        
        public static string DayCaption {
            get {
                return ResourceManager.GetString("DayCaption", resourceCulture);
            }
        }
        
        public static string DbVersion_colon {
            get {
                return ResourceManager.GetString("DbVersion_colon", resourceCulture);
            }
        }
        
        public static string DBVersionChecker_IncompatibleVersion {
            get {
                return ResourceManager.GetString("DBVersionChecker_IncompatibleVersion", resourceCulture);
            }
        }
        
        public static string DBVersionChecker_InvalidVersion {
            get {
                return ResourceManager.GetString("DBVersionChecker_InvalidVersion", resourceCulture);
            }
        }
        
        public static string DBVersionChecker_UnknownVersion {
            get {
                return ResourceManager.GetString("DBVersionChecker_UnknownVersion", resourceCulture);
            }
        }
        
        public static string DecimalCaption {
            get {
                return ResourceManager.GetString("DecimalCaption", resourceCulture);
            }
        }
        
        public static string DefineGPAStructure_Changing {
            get {
                return ResourceManager.GetString("DefineGPAStructure_Changing", resourceCulture);
            }
        }
        
        public static string DefineGPAStructure_Copying {
            get {
                return ResourceManager.GetString("DefineGPAStructure_Copying", resourceCulture);
            }
        }
        
        public static string DefineGPAStructure_Defining {
            get {
                return ResourceManager.GetString("DefineGPAStructure_Defining", resourceCulture);
            }
        }
        
        public static string DefineGPAStructure_Deleting {
            get {
                return ResourceManager.GetString("DefineGPAStructure_Deleting", resourceCulture);
            }
        }
        
        public static string DefineGPAStructure_NeedValidateProcess {
            get {
                return ResourceManager.GetString("DefineGPAStructure_NeedValidateProcess", resourceCulture);
            }
        }
        
        public static string DefineGPAStructure_Opening {
            get {
                return ResourceManager.GetString("DefineGPAStructure_Opening", resourceCulture);
            }
        }
        
        public static string DefineGPAStructure_Preparing {
            get {
                return ResourceManager.GetString("DefineGPAStructure_Preparing", resourceCulture);
            }
        }
        
        public static string DefineGPAStructureConfirmText {
            get {
                return ResourceManager.GetString("DefineGPAStructureConfirmText", resourceCulture);
            }
        }
        
        public static string DefineRepairKit_Defining {
            get {
                return ResourceManager.GetString("DefineRepairKit_Defining", resourceCulture);
            }
        }
        
        public static string DefineRepairKit_Deleting {
            get {
                return ResourceManager.GetString("DefineRepairKit_Deleting", resourceCulture);
            }
        }
        
        public static string DefineRepairKit_Opening {
            get {
                return ResourceManager.GetString("DefineRepairKit_Opening", resourceCulture);
            }
        }
        
        public static string DefineRepairKit_RemoveExistResources {
            get {
                return ResourceManager.GetString("DefineRepairKit_RemoveExistResources", resourceCulture);
            }
        }
        
        public static string DeleteAikisCommand_Caption {
            get {
                return ResourceManager.GetString("DeleteAikisCommand_Caption", resourceCulture);
            }
        }
        
        public static string DeletedEntities {
            get {
                return ResourceManager.GetString("DeletedEntities", resourceCulture);
            }
        }
        
        public static string DeleteMovementHistoryCommand_Caption {
            get {
                return ResourceManager.GetString("DeleteMovementHistoryCommand_Caption", resourceCulture);
            }
        }
        
        public static string DeleteNotActualEntity {
            get {
                return ResourceManager.GetString("DeleteNotActualEntity", resourceCulture);
            }
        }
        
        public static string DeliverResourcesFromFlightCertificateCommand_Caption {
            get {
                return ResourceManager.GetString("DeliverResourcesFromFlightCertificateCommand_Caption", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string DetailsSOCaption {
            get {
                return ResourceManager.GetString("DetailsSOCaption", resourceCulture);
            }
        }
        
        public static string Dialogs_FileNotFound {
            get {
                return ResourceManager.GetString("Dialogs_FileNotFound", resourceCulture);
            }
        }
        
        public static string Dialogs_GetItemFromListCaption {
            get {
                return ResourceManager.GetString("Dialogs_GetItemFromListCaption", resourceCulture);
            }
        }
        
        public static string Dialogs_ReplaceExistingFileWarning {
            get {
                return ResourceManager.GetString("Dialogs_ReplaceExistingFileWarning", resourceCulture);
            }
        }
        
        public static string Dialogs_SaveFileCaption {
            get {
                return ResourceManager.GetString("Dialogs_SaveFileCaption", resourceCulture);
            }
        }
        
        public static string DictionariesCaption {
            get {
                return ResourceManager.GetString("DictionariesCaption", resourceCulture);
            }
        }
        
        public static string DictionariesSecurityCaption {
            get {
                return ResourceManager.GetString("DictionariesSecurityCaption", resourceCulture);
            }
        }
        
        public static string DictionaryCaption {
            get {
                return ResourceManager.GetString("DictionaryCaption", resourceCulture);
            }
        }
        
        public static string DictionaryGenetiveCaption {
            get {
                return ResourceManager.GetString("DictionaryGenetiveCaption", resourceCulture);
            }
        }
        
        public static string DictionaryTabCaption {
            get {
                return ResourceManager.GetString("DictionaryTabCaption", resourceCulture);
            }
        }
        
        public static string DictionaryUniqueCheckActivity_ErrorAddObjectOfType {
            get {
                return ResourceManager.GetString("DictionaryUniqueCheckActivity_ErrorAddObjectOfType", resourceCulture);
            }
        }
        
        public static string DiffAction_Add {
            get {
                return ResourceManager.GetString("DiffAction_Add", resourceCulture);
            }
        }
        
        public static string DiffAction_AddMethod {
            get {
                return ResourceManager.GetString("DiffAction_AddMethod", resourceCulture);
            }
        }
        
        public static string DiffAction_Modify {
            get {
                return ResourceManager.GetString("DiffAction_Modify", resourceCulture);
            }
        }
        
        public static string DiffAction_Remove {
            get {
                return ResourceManager.GetString("DiffAction_Remove", resourceCulture);
            }
        }
        
        public static string DiffAction_RemoveMethod {
            get {
                return ResourceManager.GetString("DiffAction_RemoveMethod", resourceCulture);
            }
        }
        
        public static string DiffMessage_ForMethod {
            get {
                return ResourceManager.GetString("DiffMessage_ForMethod", resourceCulture);
            }
        }
        
        public static string DiffMessage_ForProperty {
            get {
                return ResourceManager.GetString("DiffMessage_ForProperty", resourceCulture);
            }
        }
        
        public static string DiffMessage_From {
            get {
                return ResourceManager.GetString("DiffMessage_From", resourceCulture);
            }
        }
        
        public static string DiffMessage_InType {
            get {
                return ResourceManager.GetString("DiffMessage_InType", resourceCulture);
            }
        }
        
        public static string DiffMessage_To {
            get {
                return ResourceManager.GetString("DiffMessage_To", resourceCulture);
            }
        }
        
        public static string DiffObject_BaseEntityType {
            get {
                return ResourceManager.GetString("DiffObject_BaseEntityType", resourceCulture);
            }
        }
        
        public static string DiffObject_EntityTypeName {
            get {
                return ResourceManager.GetString("DiffObject_EntityTypeName", resourceCulture);
            }
        }
        
        public static string DiffObject_MetaPropertyValue {
            get {
                return ResourceManager.GetString("DiffObject_MetaPropertyValue", resourceCulture);
            }
        }
        
        public static string DiffObject_MethodContent {
            get {
                return ResourceManager.GetString("DiffObject_MethodContent", resourceCulture);
            }
        }
        
        public static string DiffObject_MethodName {
            get {
                return ResourceManager.GetString("DiffObject_MethodName", resourceCulture);
            }
        }
        
        public static string DiffObject_PresentationExpression {
            get {
                return ResourceManager.GetString("DiffObject_PresentationExpression", resourceCulture);
            }
        }
        
        public static string DiffObject_PropertyName {
            get {
                return ResourceManager.GetString("DiffObject_PropertyName", resourceCulture);
            }
        }
        
        public static string DiffObject_PropertyType {
            get {
                return ResourceManager.GetString("DiffObject_PropertyType", resourceCulture);
            }
        }
        
        public static string DirectoryEditor_Description {
            get {
                return ResourceManager.GetString("DirectoryEditor_Description", resourceCulture);
            }
        }
        
        public static string DisconnectCaption {
            get {
                return ResourceManager.GetString("DisconnectCaption", resourceCulture);
            }
        }
        
        public static string DisconnectMessage {
            get {
                return ResourceManager.GetString("DisconnectMessage", resourceCulture);
            }
        }
        
        public static string DisplayName_CannotContainReservedSymbol {
            get {
                return ResourceManager.GetString("DisplayName_CannotContainReservedSymbol", resourceCulture);
            }
        }
        
        public static string DisplayName_CannotEndWithSpace {
            get {
                return ResourceManager.GetString("DisplayName_CannotEndWithSpace", resourceCulture);
            }
        }
        
        public static string DisplayName_CannotStartWithSpace {
            get {
                return ResourceManager.GetString("DisplayName_CannotStartWithSpace", resourceCulture);
            }
        }
        
        public static string DisplayName_Error {
            get {
                return ResourceManager.GetString("DisplayName_Error", resourceCulture);
            }
        }
        
        public static string DisplayNameForMethod_ExistsWithSameNameInChildType {
            get {
                return ResourceManager.GetString("DisplayNameForMethod_ExistsWithSameNameInChildType", resourceCulture);
            }
        }
        
        public static string DisplayNameForMethod_ExistsWithSameNameInParentType {
            get {
                return ResourceManager.GetString("DisplayNameForMethod_ExistsWithSameNameInParentType", resourceCulture);
            }
        }
        
        public static string DisplayNameForMethod_ExistsWithSameNameInSameType {
            get {
                return ResourceManager.GetString("DisplayNameForMethod_ExistsWithSameNameInSameType", resourceCulture);
            }
        }
        
        public static string Document {
            get {
                return ResourceManager.GetString("Document", resourceCulture);
            }
        }
        
        public static string Document_DocLocationRedirect {
            get {
                return ResourceManager.GetString("Document_DocLocationRedirect", resourceCulture);
            }
        }
        
        public static string Document_EditDialogCaption {
            get {
                return ResourceManager.GetString("Document_EditDialogCaption", resourceCulture);
            }
        }
        
        public static string Document_LoadDialogCaption {
            get {
                return ResourceManager.GetString("Document_LoadDialogCaption", resourceCulture);
            }
        }
        
        public static string Document_OpenFileExceptionText {
            get {
                return ResourceManager.GetString("Document_OpenFileExceptionText", resourceCulture);
            }
        }
        
        public static string Document_PaperDocumentWarning {
            get {
                return ResourceManager.GetString("Document_PaperDocumentWarning", resourceCulture);
            }
        }
        
        public static string Document_PrintFileExceptionText {
            get {
                return ResourceManager.GetString("Document_PrintFileExceptionText", resourceCulture);
            }
        }
        
        public static string Document_UploadDirectoryDialogText {
            get {
                return ResourceManager.GetString("Document_UploadDirectoryDialogText", resourceCulture);
            }
        }
        
        public static string DocumentActions_RemoveWindowCaption {
            get {
                return ResourceManager.GetString("DocumentActions_RemoveWindowCaption", resourceCulture);
            }
        }
        
        public static string Documentation {
            get {
                return ResourceManager.GetString("Documentation", resourceCulture);
            }
        }
        
        public static string DocumentCommands_GoToReportTemplate {
            get {
                return ResourceManager.GetString("DocumentCommands_GoToReportTemplate", resourceCulture);
            }
        }
        
        public static string DocumentCommands_OpenDocuments {
            get {
                return ResourceManager.GetString("DocumentCommands_OpenDocuments", resourceCulture);
            }
        }
        
        public static string DocumentCommands_PrintBarcodes {
            get {
                return ResourceManager.GetString("DocumentCommands_PrintBarcodes", resourceCulture);
            }
        }
        
        public static string DocumentCommands_PrintDocuments {
            get {
                return ResourceManager.GetString("DocumentCommands_PrintDocuments", resourceCulture);
            }
        }
        
        public static string DocumentCommands_ScanCommandText {
            get {
                return ResourceManager.GetString("DocumentCommands_ScanCommandText", resourceCulture);
            }
        }
        
        public static string DocumentCommands_SendDocuments {
            get {
                return ResourceManager.GetString("DocumentCommands_SendDocuments", resourceCulture);
            }
        }
        
        public static string DocumentCommands_SetFilter {
            get {
                return ResourceManager.GetString("DocumentCommands_SetFilter", resourceCulture);
            }
        }
        
        public static string DocumentCommands_ShowAllVersions {
            get {
                return ResourceManager.GetString("DocumentCommands_ShowAllVersions", resourceCulture);
            }
        }
        
        public static string DocumentCommands_UploadDocument {
            get {
                return ResourceManager.GetString("DocumentCommands_UploadDocument", resourceCulture);
            }
        }
        
        public static string DocumentEdit_AddDocumentCaption {
            get {
                return ResourceManager.GetString("DocumentEdit_AddDocumentCaption", resourceCulture);
            }
        }
        
        public static string DocumentEdit_CantSaveTempDocumentFile {
            get {
                return ResourceManager.GetString("DocumentEdit_CantSaveTempDocumentFile", resourceCulture);
            }
        }
        
        public static string DocumentEdit_DelayedDocTypeText {
            get {
                return ResourceManager.GetString("DocumentEdit_DelayedDocTypeText", resourceCulture);
            }
        }
        
        public static string DocumentEdit_DocFileNotNull {
            get {
                return ResourceManager.GetString("DocumentEdit_DocFileNotNull", resourceCulture);
            }
        }
        
        public static string DocumentEdit_DocNameNotNull {
            get {
                return ResourceManager.GetString("DocumentEdit_DocNameNotNull", resourceCulture);
            }
        }
        
        public static string DocumentEdit_DocPlaceNotNull {
            get {
                return ResourceManager.GetString("DocumentEdit_DocPlaceNotNull", resourceCulture);
            }
        }
        
        public static string DocumentEdit_EditDocumentCaption {
            get {
                return ResourceManager.GetString("DocumentEdit_EditDocumentCaption", resourceCulture);
            }
        }
        
        public static string DocumentEdit_ElectronicDocTypeFile {
            get {
                return ResourceManager.GetString("DocumentEdit_ElectronicDocTypeFile", resourceCulture);
            }
        }
        
        public static string DocumentEdit_ElectronicDocTypeText {
            get {
                return ResourceManager.GetString("DocumentEdit_ElectronicDocTypeText", resourceCulture);
            }
        }
        
        public static string DocumentEdit_FileCouldNotOpen {
            get {
                return ResourceManager.GetString("DocumentEdit_FileCouldNotOpen", resourceCulture);
            }
        }
        
        public static string DocumentEdit_FileNotFound {
            get {
                return ResourceManager.GetString("DocumentEdit_FileNotFound", resourceCulture);
            }
        }
        
        public static string DocumentEdit_FileSizeOverflow {
            get {
                return ResourceManager.GetString("DocumentEdit_FileSizeOverflow", resourceCulture);
            }
        }
        
        public static string DocumentEdit_NewDocument {
            get {
                return ResourceManager.GetString("DocumentEdit_NewDocument", resourceCulture);
            }
        }
        
        public static string DocumentEdit_PaperDocTypePlacement {
            get {
                return ResourceManager.GetString("DocumentEdit_PaperDocTypePlacement", resourceCulture);
            }
        }
        
        public static string DocumentEdit_PaperDocTypeText {
            get {
                return ResourceManager.GetString("DocumentEdit_PaperDocTypeText", resourceCulture);
            }
        }
        
        public static string DocumentEntity_DocLocationDB {
            get {
                return ResourceManager.GetString("DocumentEntity_DocLocationDB", resourceCulture);
            }
        }
        
        public static string DocumentEntity_DocLocationSharedDocuments {
            get {
                return ResourceManager.GetString("DocumentEntity_DocLocationSharedDocuments", resourceCulture);
            }
        }
        
        public static string DocumentError_DuplicateKeyException {
            get {
                return ResourceManager.GetString("DocumentError_DuplicateKeyException", resourceCulture);
            }
        }
        
        public static string DocumentFilter_DateAll {
            get {
                return ResourceManager.GetString("DocumentFilter_DateAll", resourceCulture);
            }
        }
        
        public static string DocumentFilter_DateLastMonth {
            get {
                return ResourceManager.GetString("DocumentFilter_DateLastMonth", resourceCulture);
            }
        }
        
        public static string DocumentFilter_DateLastWeek {
            get {
                return ResourceManager.GetString("DocumentFilter_DateLastWeek", resourceCulture);
            }
        }
        
        public static string DocumentFilter_DateLastYear {
            get {
                return ResourceManager.GetString("DocumentFilter_DateLastYear", resourceCulture);
            }
        }
        
        public static string DocumentFilterControl_ClearAll {
            get {
                return ResourceManager.GetString("DocumentFilterControl_ClearAll", resourceCulture);
            }
        }
        
        public static string DocumentFilterControl_DateFilter {
            get {
                return ResourceManager.GetString("DocumentFilterControl_DateFilter", resourceCulture);
            }
        }
        
        public static string DocumentFilterControl_DateFrom {
            get {
                return ResourceManager.GetString("DocumentFilterControl_DateFrom", resourceCulture);
            }
        }
        
        public static string DocumentFilterControl_DateTo {
            get {
                return ResourceManager.GetString("DocumentFilterControl_DateTo", resourceCulture);
            }
        }
        
        public static string DocumentFilterControl_Description {
            get {
                return ResourceManager.GetString("DocumentFilterControl_Description", resourceCulture);
            }
        }
        
        public static string DocumentFilterControl_Filters {
            get {
                return ResourceManager.GetString("DocumentFilterControl_Filters", resourceCulture);
            }
        }
        
        public static string DocumentFilterControl_Location {
            get {
                return ResourceManager.GetString("DocumentFilterControl_Location", resourceCulture);
            }
        }
        
        public static string DocumentFilterControl_Name {
            get {
                return ResourceManager.GetString("DocumentFilterControl_Name", resourceCulture);
            }
        }
        
        public static string DocumentFilterControl_Search {
            get {
                return ResourceManager.GetString("DocumentFilterControl_Search", resourceCulture);
            }
        }
        
        public static string DocumentFormatFilter_ExcelDocs {
            get {
                return ResourceManager.GetString("DocumentFormatFilter_ExcelDocs", resourceCulture);
            }
        }
        
        public static string DocumentFormatFilter_WordDocs {
            get {
                return ResourceManager.GetString("DocumentFormatFilter_WordDocs", resourceCulture);
            }
        }
        
        public static string DocumentListControl {
            get {
                return ResourceManager.GetString("DocumentListControl", resourceCulture);
            }
        }
        
        public static string DocumentLoader_Description {
            get {
                return ResourceManager.GetString("DocumentLoader_Description", resourceCulture);
            }
        }
        
        public static string DocumentLoader_FolderDialogDescription {
            get {
                return ResourceManager.GetString("DocumentLoader_FolderDialogDescription", resourceCulture);
            }
        }
        
        public static string DocumentLoader_ProgressDescription {
            get {
                return ResourceManager.GetString("DocumentLoader_ProgressDescription", resourceCulture);
            }
        }
        
        public static string DocumentModuleSOCaption {
            get {
                return ResourceManager.GetString("DocumentModuleSOCaption", resourceCulture);
            }
        }
        
        public static string Documents {
            get {
                return ResourceManager.GetString("Documents", resourceCulture);
            }
        }
        
        public static string Documents_AllVersionDocumentsCaption {
            get {
                return ResourceManager.GetString("Documents_AllVersionDocumentsCaption", resourceCulture);
            }
        }
        
        public static string Documents_CantOpen_ContentIsEmpty {
            get {
                return ResourceManager.GetString("Documents_CantOpen_ContentIsEmpty", resourceCulture);
            }
        }
        
        public static string Documents_DocumentCaption {
            get {
                return ResourceManager.GetString("Documents_DocumentCaption", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatAdobeAcrobat {
            get {
                return ResourceManager.GetString("Documents_FileFormatAdobeAcrobat", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatArchive {
            get {
                return ResourceManager.GetString("Documents_FileFormatArchive", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatExcel {
            get {
                return ResourceManager.GetString("Documents_FileFormatExcel", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatHTML {
            get {
                return ResourceManager.GetString("Documents_FileFormatHTML", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatImage {
            get {
                return ResourceManager.GetString("Documents_FileFormatImage", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatPlainText {
            get {
                return ResourceManager.GetString("Documents_FileFormatPlainText", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatPowerPoint {
            get {
                return ResourceManager.GetString("Documents_FileFormatPowerPoint", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatSolidWorksAssemblyDocument {
            get {
                return ResourceManager.GetString("Documents_FileFormatSolidWorksAssemblyDocument", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatSolidWorksPartFile {
            get {
                return ResourceManager.GetString("Documents_FileFormatSolidWorksPartFile", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatUnknown {
            get {
                return ResourceManager.GetString("Documents_FileFormatUnknown", resourceCulture);
            }
        }
        
        public static string Documents_FileFormatWord {
            get {
                return ResourceManager.GetString("Documents_FileFormatWord", resourceCulture);
            }
        }
        
        public static string Documents_MailingList {
            get {
                return ResourceManager.GetString("Documents_MailingList", resourceCulture);
            }
        }
        
        public static string Documents_MailingListIsEmpty {
            get {
                return ResourceManager.GetString("Documents_MailingListIsEmpty", resourceCulture);
            }
        }
        
        public static string Documents_MailIsNotSent {
            get {
                return ResourceManager.GetString("Documents_MailIsNotSent", resourceCulture);
            }
        }
        
        public static string Documents_MessageHasBeenSent {
            get {
                return ResourceManager.GetString("Documents_MessageHasBeenSent", resourceCulture);
            }
        }
        
        public static string Documents_NotificationEnqeueing {
            get {
                return ResourceManager.GetString("Documents_NotificationEnqeueing", resourceCulture);
            }
        }
        
        public static string Documents_PaperDocumentWarning {
            get {
                return ResourceManager.GetString("Documents_PaperDocumentWarning", resourceCulture);
            }
        }
        
        public static string Documents_SendingError {
            get {
                return ResourceManager.GetString("Documents_SendingError", resourceCulture);
            }
        }
        
        public static string Documents_UploadDirectoryDialogText {
            get {
                return ResourceManager.GetString("Documents_UploadDirectoryDialogText", resourceCulture);
            }
        }
        
        public static string DontSetDatabaseMessage {
            get {
                return ResourceManager.GetString("DontSetDatabaseMessage", resourceCulture);
            }
        }
        
        public static string DoubleCaption {
            get {
                return ResourceManager.GetString("DoubleCaption", resourceCulture);
            }
        }
        
        public static string DownloadingFile {
            get {
                return ResourceManager.GetString("DownloadingFile", resourceCulture);
            }
        }
        
        public static string DownProperty {
            get {
                return ResourceManager.GetString("DownProperty", resourceCulture);
            }
        }
        
        public static string DuplicateViewCaptionMessage {
            get {
                return ResourceManager.GetString("DuplicateViewCaptionMessage", resourceCulture);
            }
        }
        
        public static string e_ChangedItem_Parent_PropertyDescriptor_PropertyType {
            get {
                return ResourceManager.GetString("e.ChangedItem.Parent.PropertyDescriptor.PropertyType", resourceCulture);
            }
        }
        
        public static string Edit_AnyEntityWasDeleted {
            get {
                return ResourceManager.GetString("Edit_AnyEntityWasDeleted", resourceCulture);
            }
        }
        
        public static string Edit_EntityHasBeenDeleted {
            get {
                return ResourceManager.GetString("Edit_EntityHasBeenDeleted", resourceCulture);
            }
        }
    }
}
