namespace Dalritor.Common.Resource.Properties {
    using System;
    
    
    public partial class Resources {
        
        public static string ValidationError_NotReachable {
            get {
                return ResourceManager.GetString("ValidationError_NotReachable", resourceCulture);
            }
        }
        
        public static string ValidationError_ProcessHasNoStartWorks {
            get {
                return ResourceManager.GetString("ValidationError_ProcessHasNoStartWorks", resourceCulture);
            }
        }
        
        public static string ValidationError_TooMuchFinalThreadIds {
            get {
                return ResourceManager.GetString("ValidationError_TooMuchFinalThreadIds", resourceCulture);
            }
        }
        
        public static string ValidationError_WorkHasNoResults {
            get {
                return ResourceManager.GetString("ValidationError_WorkHasNoResults", resourceCulture);
            }
        }
        
        public static string ValidationError_WorkResultHasNoNextWorks {
            get {
                return ResourceManager.GetString("ValidationError_WorkResultHasNoNextWorks", resourceCulture);
            }
        }
        
        public static string ValidationError_WrongFinalThreadId {
            get {
                return ResourceManager.GetString("ValidationError_WrongFinalThreadId", resourceCulture);
            }
        }
        
        public static string ValidationReport_ConditionIsNotCorrect {
            get {
                return ResourceManager.GetString("ValidationReport_ConditionIsNotCorrect", resourceCulture);
            }
        }
        
        public static string ValidationReport_ConditionReturnsIncorrectType {
            get {
                return ResourceManager.GetString("ValidationReport_ConditionReturnsIncorrectType", resourceCulture);
            }
        }
        
        public static string ValidationReport_ErrorGroupCaption {
            get {
                return ResourceManager.GetString("ValidationReport_ErrorGroupCaption", resourceCulture);
            }
        }
        
        public static string ValidationReport_NoErrors {
            get {
                return ResourceManager.GetString("ValidationReport_NoErrors", resourceCulture);
            }
        }
        
        public static string ValidationReport_NotSetValidationMetaProperty {
            get {
                return ResourceManager.GetString("ValidationReport_NotSetValidationMetaProperty", resourceCulture);
            }
        }
        
        public static string ValidationReport_PatternIsNotCorrect {
            get {
                return ResourceManager.GetString("ValidationReport_PatternIsNotCorrect", resourceCulture);
            }
        }
        
        public static string ValidationReport_RtfControlCaption {
            get {
                return ResourceManager.GetString("ValidationReport_RtfControlCaption", resourceCulture);
            }
        }
        
        public static string ValidationReport_WarningGroupCaption {
            get {
                return ResourceManager.GetString("ValidationReport_WarningGroupCaption", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string Version_colon {
            get {
                return ResourceManager.GetString("Version_colon", resourceCulture);
            }
        }
        
        public static string ViewCertificateCommand_Caption {
            get {
                return ResourceManager.GetString("ViewCertificateCommand_Caption", resourceCulture);
            }
        }
        
        public static string ViewerRepository_NotDetectedViewer {
            get {
                return ResourceManager.GetString("ViewerRepository_NotDetectedViewer", resourceCulture);
            }
        }
        
        public static string ViewerRepository_UsualCustomizableViewer {
            get {
                return ResourceManager.GetString("ViewerRepository_UsualCustomizableViewer", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string Web_LogOn_ConnectionError {
            get {
                return ResourceManager.GetString("Web_LogOn_ConnectionError", resourceCulture);
            }
        }
        
        public static string Web_LogOn_Header {
            get {
                return ResourceManager.GetString("Web_LogOn_Header", resourceCulture);
            }
        }
        
        public static string Web_LogOn_LoginButtonText {
            get {
                return ResourceManager.GetString("Web_LogOn_LoginButtonText", resourceCulture);
            }
        }
        
        public static string Web_LogOn_LoginName {
            get {
                return ResourceManager.GetString("Web_LogOn_LoginName", resourceCulture);
            }
        }
        
        public static string Web_LogOn_Password {
            get {
                return ResourceManager.GetString("Web_LogOn_Password", resourceCulture);
            }
        }
        
        public static string Web_LogOn_RememberMe {
            get {
                return ResourceManager.GetString("Web_LogOn_RememberMe", resourceCulture);
            }
        }
        
        public static string Web_LogOn_WrongLoginOrPassword {
            get {
                return ResourceManager.GetString("Web_LogOn_WrongLoginOrPassword", resourceCulture);
            }
        }
        
        public static string WindowGroupIsNullErrorMessage {
            get {
                return ResourceManager.GetString("WindowGroupIsNullErrorMessage", resourceCulture);
            }
        }
        
        public static string WinFormsApplicationService_Invalid_parameter_type {
            get {
                return ResourceManager.GetString("WinFormsApplicationService_Invalid_parameter_type", resourceCulture);
            }
        }
        
        public static string WithoutAddressee {
            get {
                return ResourceManager.GetString("WithoutAddressee", resourceCulture);
            }
        }
        
        public static string WithoutSubject {
            get {
                return ResourceManager.GetString("WithoutSubject", resourceCulture);
            }
        }
        
        public static string Work_on_versions {
            get {
                return ResourceManager.GetString("Work_on_versions", resourceCulture);
            }
        }
        
        public static string WorkDocumentLoadFailed {
            get {
                return ResourceManager.GetString("WorkDocumentLoadFailed", resourceCulture);
            }
        }
        
        public static string Workflow_AbortedMessage {
            get {
                return ResourceManager.GetString("Workflow_AbortedMessage", resourceCulture);
            }
        }
        
        public static string Workflow_AcceptActivityDisplayName {
            get {
                return ResourceManager.GetString("Workflow_AcceptActivityDisplayName", resourceCulture);
            }
        }
        
        public static string Workflow_AcceptByUserWFActivityName {
            get {
                return ResourceManager.GetString("Workflow_AcceptByUserWFActivityName", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityAcceptEntitiyActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityAcceptEntitiyActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityAddContextUsersActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityAddContextUsersActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityAddDocumentActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityAddDocumentActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityAddEntitiesInArrayActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityAddEntitiesInArrayActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityAddEntityInArrayActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityAddEntityInArrayActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityClearContextUsersActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityClearContextUsersActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityClearPermissions {
            get {
                return ResourceManager.GetString("Workflow_ActivityClearPermissions", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityCreateAndCopyActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityCreateAndCopyActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityCreateEntityActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityCreateEntityActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityDelay {
            get {
                return ResourceManager.GetString("Workflow_ActivityDelay", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityDeleteEntity {
            get {
                return ResourceManager.GetString("Workflow_ActivityDeleteEntity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityDoWhileExpressionActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityDoWhileExpressionActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityExecuteCommandActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityExecuteCommandActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityExecuteCustomMethodActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityExecuteCustomMethodActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityExecuteService {
            get {
                return ResourceManager.GetString("Workflow_ActivityExecuteService", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityExportActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityExportActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityExpressionTriggerActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityExpressionTriggerActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityFinalState {
            get {
                return ResourceManager.GetString("Workflow_ActivityFinalState", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityFlowchart {
            get {
                return ResourceManager.GetString("Workflow_ActivityFlowchart", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityFlowDecision {
            get {
                return ResourceManager.GetString("Workflow_ActivityFlowDecision", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityFlowSwitch {
            get {
                return ResourceManager.GetString("Workflow_ActivityFlowSwitch", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityForEachExpressionActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityForEachExpressionActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityGenerateDocumentActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityGenerateDocumentActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityGenerateReportActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityGenerateReportActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityIfExpressionActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityIfExpressionActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityImportActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityImportActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityMoveOnSaveEntityActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityMoveOnSaveEntityActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityParallel {
            get {
                return ResourceManager.GetString("Workflow_ActivityParallel", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityParallelForEachExpressionActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityParallelForEachExpressionActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityPick {
            get {
                return ResourceManager.GetString("Workflow_ActivityPick", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityPickBranch {
            get {
                return ResourceManager.GetString("Workflow_ActivityPickBranch", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityReadEntityActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityReadEntityActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityRecieveMessageActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityRecieveMessageActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityRefreshSaveContainerActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityRefreshSaveContainerActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityRemoveEntitiesFromArrayActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityRemoveEntitiesFromArrayActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityRemoveEntityFromArrayActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityRemoveEntityFromArrayActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityRethrow {
            get {
                return ResourceManager.GetString("Workflow_ActivityRethrow", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityRuleActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityRuleActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityScopeActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityScopeActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySendEmailActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySendEmailActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySendMessageActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySendMessageActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySendNotificationActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySendNotificationActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySequence {
            get {
                return ResourceManager.GetString("Workflow_ActivitySequence", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySetContextUsersActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySetContextUsersActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySetDataFilterActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySetDataFilterActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySetEntitiesFormActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySetEntitiesFormActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySetMandatoryActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySetMandatoryActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySetPermissionsActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySetPermissionsActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySetPropertyValueActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySetPropertyValueActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySetReadOnlyActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySetReadOnlyActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySetVisibilityActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySetVisibilityActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityShowFormActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityShowFormActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityShowListActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityShowListActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivitySignEntityActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivitySignEntityActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityState {
            get {
                return ResourceManager.GetString("Workflow_ActivityState", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityStateMachine {
            get {
                return ResourceManager.GetString("Workflow_ActivityStateMachine", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityThrow {
            get {
                return ResourceManager.GetString("Workflow_ActivityThrow", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityTryCatch {
            get {
                return ResourceManager.GetString("Workflow_ActivityTryCatch", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityValidationCheckActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityValidationCheckActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityWaitForActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityWaitForActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityWaitForMomentActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityWaitForMomentActivity", resourceCulture);
            }
        }
        
        public static string Workflow_ActivityWhileExpressionActivity {
            get {
                return ResourceManager.GetString("Workflow_ActivityWhileExpressionActivity", resourceCulture);
            }
        }
        
        public static string Workflow_AddressEditor {
            get {
                return ResourceManager.GetString("Workflow_AddressEditor", resourceCulture);
            }
        }
        
        public static string Workflow_AddressTypeArrayExpression {
            get {
                return ResourceManager.GetString("Workflow_AddressTypeArrayExpression", resourceCulture);
            }
        }
        
        public static string Workflow_AddressTypeEMailText {
            get {
                return ResourceManager.GetString("Workflow_AddressTypeEMailText", resourceCulture);
            }
        }
        
        public static string Workflow_AddressTypeExpression {
            get {
                return ResourceManager.GetString("Workflow_AddressTypeExpression", resourceCulture);
            }
        }
        
        public static string Workflow_AddressTypePhoneNumberText {
            get {
                return ResourceManager.GetString("Workflow_AddressTypePhoneNumberText", resourceCulture);
            }
        }
        
        public static string Workflow_AddressTypeUndefined {
            get {
                return ResourceManager.GetString("Workflow_AddressTypeUndefined", resourceCulture);
            }
        }
        
        public static string Workflow_AddressTypeUniqueId {
            get {
                return ResourceManager.GetString("Workflow_AddressTypeUniqueId", resourceCulture);
            }
        }
        
        public static string Workflow_AttachmentTypeDocument {
            get {
                return ResourceManager.GetString("Workflow_AttachmentTypeDocument", resourceCulture);
            }
        }
        
        public static string Workflow_AttachmentTypeExpression {
            get {
                return ResourceManager.GetString("Workflow_AttachmentTypeExpression", resourceCulture);
            }
        }
        
        public static string Workflow_AttachmentTypeLocalFile {
            get {
                return ResourceManager.GetString("Workflow_AttachmentTypeLocalFile", resourceCulture);
            }
        }
        
        public static string Workflow_AttachmentTypeUndefined {
            get {
                return ResourceManager.GetString("Workflow_AttachmentTypeUndefined", resourceCulture);
            }
        }
        
        public static string Workflow_CallExternalMethodActivityName {
            get {
                return ResourceManager.GetString("Workflow_CallExternalMethodActivityName", resourceCulture);
            }
        }
        
        public static string Workflow_CategoryDisplay {
            get {
                return ResourceManager.GetString("Workflow_CategoryDisplay", resourceCulture);
            }
        }
        
        public static string Workflow_CodeActivityDisplayName {
            get {
                return ResourceManager.GetString("Workflow_CodeActivityDisplayName", resourceCulture);
            }
        }
        
        public static string Workflow_CommandBrowse {
            get {
                return ResourceManager.GetString("Workflow_CommandBrowse", resourceCulture);
            }
        }
        
        public static string Workflow_CommandEdit {
            get {
                return ResourceManager.GetString("Workflow_CommandEdit", resourceCulture);
            }
        }
        
        public static string Workflow_CommandEditAttachments {
            get {
                return ResourceManager.GetString("Workflow_CommandEditAttachments", resourceCulture);
            }
        }
        
        public static string Workflow_CommandEditText {
            get {
                return ResourceManager.GetString("Workflow_CommandEditText", resourceCulture);
            }
        }
        
        public static string Workflow_ContextExpressionGroupId {
            get {
                return ResourceManager.GetString("Workflow_ContextExpressionGroupId", resourceCulture);
            }
        }
        
        public static string Workflow_ContextExpressionGroupIdArray {
            get {
                return ResourceManager.GetString("Workflow_ContextExpressionGroupIdArray", resourceCulture);
            }
        }
        
        public static string Workflow_ContextExpressionUserId {
            get {
                return ResourceManager.GetString("Workflow_ContextExpressionUserId", resourceCulture);
            }
        }
        
        public static string Workflow_ContextExpressionUserIdArray {
            get {
                return ResourceManager.GetString("Workflow_ContextExpressionUserIdArray", resourceCulture);
            }
        }
        
        public static string Workflow_ContextUniqueId {
            get {
                return ResourceManager.GetString("Workflow_ContextUniqueId", resourceCulture);
            }
        }
        
        public static string Workflow_ContextValue {
            get {
                return ResourceManager.GetString("Workflow_ContextValue", resourceCulture);
            }
        }
        
        public static string Workflow_DelayActivityDisplayName {
            get {
                return ResourceManager.GetString("Workflow_DelayActivityDisplayName", resourceCulture);
            }
        }
        
        public static string Workflow_Designer {
            get {
                return ResourceManager.GetString("Workflow_Designer", resourceCulture);
            }
        }
        
        public static string Workflow_DisplayName {
            get {
                return ResourceManager.GetString("Workflow_DisplayName", resourceCulture);
            }
        }
        
        public static string Workflow_DocumentArchiveName {
            get {
                return ResourceManager.GetString("Workflow_DocumentArchiveName", resourceCulture);
            }
        }
        
        public static string Workflow_ErrorEmptyValue {
            get {
                return ResourceManager.GetString("Workflow_ErrorEmptyValue", resourceCulture);
            }
        }
        
        public static string Workflow_ErrorInvalidMail {
            get {
                return ResourceManager.GetString("Workflow_ErrorInvalidMail", resourceCulture);
            }
        }
        
        public static string Workflow_ErrorInvalidPhone {
            get {
                return ResourceManager.GetString("Workflow_ErrorInvalidPhone", resourceCulture);
            }
        }
        
        public static string Workflow_ExceptionMessage {
            get {
                return ResourceManager.GetString("Workflow_ExceptionMessage", resourceCulture);
            }
        }
        
        public static string Workflow_ExpandLabel {
            get {
                return ResourceManager.GetString("Workflow_ExpandLabel", resourceCulture);
            }
        }
        
        public static string Workflow_ExtendedElements {
            get {
                return ResourceManager.GetString("Workflow_ExtendedElements", resourceCulture);
            }
        }
        
        public static string Workflow_IfElseActivityDisplayName {
            get {
                return ResourceManager.GetString("Workflow_IfElseActivityDisplayName", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAccepted {
            get {
                return ResourceManager.GetString("Workflow_LabelAccepted", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAcceptedWithCommentaries {
            get {
                return ResourceManager.GetString("Workflow_LabelAcceptedWithCommentaries", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAction {
            get {
                return ResourceManager.GetString("Workflow_LabelAction", resourceCulture);
            }
        }
        
        public static string Workflow_LabelActionAfterCommentary {
            get {
                return ResourceManager.GetString("Workflow_LabelActionAfterCommentary", resourceCulture);
            }
        }
        
        public static string Workflow_LabelActionAfterCreation {
            get {
                return ResourceManager.GetString("Workflow_LabelActionAfterCreation", resourceCulture);
            }
        }
        
        public static string Workflow_LabelActionBeforeCommentary {
            get {
                return ResourceManager.GetString("Workflow_LabelActionBeforeCommentary", resourceCulture);
            }
        }
        
        public static string Workflow_LabelActionBeforeSave {
            get {
                return ResourceManager.GetString("Workflow_LabelActionBeforeSave", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAddEntityArrayProperty {
            get {
                return ResourceManager.GetString("Workflow_LabelAddEntityArrayProperty", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAddEntitySingleValueProperty {
            get {
                return ResourceManager.GetString("Workflow_LabelAddEntitySingleValueProperty", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAddEntityValueProperty {
            get {
                return ResourceManager.GetString("Workflow_LabelAddEntityValueProperty", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAddressType {
            get {
                return ResourceManager.GetString("Workflow_LabelAddressType", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAddressValue {
            get {
                return ResourceManager.GetString("Workflow_LabelAddressValue", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAfter {
            get {
                return ResourceManager.GetString("Workflow_LabelAfter", resourceCulture);
            }
        }
        
        public static string Workflow_LabelArray {
            get {
                return ResourceManager.GetString("Workflow_LabelArray", resourceCulture);
            }
        }
        
        public static string Workflow_LabelArrayOrFolder {
            get {
                return ResourceManager.GetString("Workflow_LabelArrayOrFolder", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAttachedDocuments {
            get {
                return ResourceManager.GetString("Workflow_LabelAttachedDocuments", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAttachmentType {
            get {
                return ResourceManager.GetString("Workflow_LabelAttachmentType", resourceCulture);
            }
        }
        
        public static string Workflow_LabelAttachmentValue {
            get {
                return ResourceManager.GetString("Workflow_LabelAttachmentValue", resourceCulture);
            }
        }
        
        public static string Workflow_LabelCommentaryArrayProperty {
            get {
                return ResourceManager.GetString("Workflow_LabelCommentaryArrayProperty", resourceCulture);
            }
        }
        
        public static string Workflow_LabelCondition {
            get {
                return ResourceManager.GetString("Workflow_LabelCondition", resourceCulture);
            }
        }
        
        public static string Workflow_LabelContext {
            get {
                return ResourceManager.GetString("Workflow_LabelContext", resourceCulture);
            }
        }
        
        public static string Workflow_LabelDenied {
            get {
                return ResourceManager.GetString("Workflow_LabelDenied", resourceCulture);
            }
        }
        
        public static string Workflow_LabelDoWhile {
            get {
                return ResourceManager.GetString("Workflow_LabelDoWhile", resourceCulture);
            }
        }
        
        public static string Workflow_LabelEditDelay {
            get {
                return ResourceManager.GetString("Workflow_LabelEditDelay", resourceCulture);
            }
        }
        
        public static string Workflow_LabelElementSet {
            get {
                return ResourceManager.GetString("Workflow_LabelElementSet", resourceCulture);
            }
        }
        
        public static string Workflow_LabelElse {
            get {
                return ResourceManager.GetString("Workflow_LabelElse", resourceCulture);
            }
        }
        
        public static string Workflow_LabelEnterAddress {
            get {
                return ResourceManager.GetString("Workflow_LabelEnterAddress", resourceCulture);
            }
        }
        
        public static string Workflow_LabelExecute {
            get {
                return ResourceManager.GetString("Workflow_LabelExecute", resourceCulture);
            }
        }
        
        public static string Workflow_LabelExpression {
            get {
                return ResourceManager.GetString("Workflow_LabelExpression", resourceCulture);
            }
        }
        
        public static string Workflow_LabelFolder {
            get {
                return ResourceManager.GetString("Workflow_LabelFolder", resourceCulture);
            }
        }
        
        public static string Workflow_LabelGroup {
            get {
                return ResourceManager.GetString("Workflow_LabelGroup", resourceCulture);
            }
        }
        
        public static string Workflow_LabelIf {
            get {
                return ResourceManager.GetString("Workflow_LabelIf", resourceCulture);
            }
        }
        
        public static string Workflow_LabelIsArray {
            get {
                return ResourceManager.GetString("Workflow_LabelIsArray", resourceCulture);
            }
        }
        
        public static string Workflow_LabelLoading {
            get {
                return ResourceManager.GetString("Workflow_LabelLoading", resourceCulture);
            }
        }
        
        public static string Workflow_LabelNotDefined {
            get {
                return ResourceManager.GetString("Workflow_LabelNotDefined", resourceCulture);
            }
        }
        
        public static string Workflow_LabelNotSelected {
            get {
                return ResourceManager.GetString("Workflow_LabelNotSelected", resourceCulture);
            }
        }
        
        public static string Workflow_LabelProperty {
            get {
                return ResourceManager.GetString("Workflow_LabelProperty", resourceCulture);
            }
        }
        
        public static string Workflow_LabelPropertyPath {
            get {
                return ResourceManager.GetString("Workflow_LabelPropertyPath", resourceCulture);
            }
        }
        
        public static string Workflow_LabelPropertyType {
            get {
                return ResourceManager.GetString("Workflow_LabelPropertyType", resourceCulture);
            }
        }
        
        public static string Workflow_LabelSearch {
            get {
                return ResourceManager.GetString("Workflow_LabelSearch", resourceCulture);
            }
        }
        
        public static string Workflow_LabelSelect {
            get {
                return ResourceManager.GetString("Workflow_LabelSelect", resourceCulture);
            }
        }
        
        public static string Workflow_LabelSelectCommand {
            get {
                return ResourceManager.GetString("Workflow_LabelSelectCommand", resourceCulture);
            }
        }
        
        public static string Workflow_LabelSelectProperty {
            get {
                return ResourceManager.GetString("Workflow_LabelSelectProperty", resourceCulture);
            }
        }
        
        public static string Workflow_LabelSelectPropertyText {
            get {
                return ResourceManager.GetString("Workflow_LabelSelectPropertyText", resourceCulture);
            }
        }
        
        public static string Workflow_LabelSingleElement {
            get {
                return ResourceManager.GetString("Workflow_LabelSingleElement", resourceCulture);
            }
        }
        
        public static string Workflow_LabelSpecifyDuration {
            get {
                return ResourceManager.GetString("Workflow_LabelSpecifyDuration", resourceCulture);
            }
        }
        
        public static string Workflow_LabelThen {
            get {
                return ResourceManager.GetString("Workflow_LabelThen", resourceCulture);
            }
        }
        
        public static string Workflow_LabelUser {
            get {
                return ResourceManager.GetString("Workflow_LabelUser", resourceCulture);
            }
        }
        
        public static string Workflow_LabelValue {
            get {
                return ResourceManager.GetString("Workflow_LabelValue", resourceCulture);
            }
        }
        
        public static string Workflow_LabelWaitTypeEditor {
            get {
                return ResourceManager.GetString("Workflow_LabelWaitTypeEditor", resourceCulture);
            }
        }
        
        public static string Workflow_LabelWhile {
            get {
                return ResourceManager.GetString("Workflow_LabelWhile", resourceCulture);
            }
        }
        
        public static string Workflow_ListenActivityDisplayName {
            get {
                return ResourceManager.GetString("Workflow_ListenActivityDisplayName", resourceCulture);
            }
        }
        
        public static string Workflow_Message {
            get {
                return ResourceManager.GetString("Workflow_Message", resourceCulture);
            }
        }
        
        public static string Workflow_MessageNotDefined {
            get {
                return ResourceManager.GetString("Workflow_MessageNotDefined", resourceCulture);
            }
        }
        
        public static string Workflow_MessageSaveSuccess {
            get {
                return ResourceManager.GetString("Workflow_MessageSaveSuccess", resourceCulture);
            }
        }
        
        public static string Workflow_Outline {
            get {
                return ResourceManager.GetString("Workflow_Outline", resourceCulture);
            }
        }
        
        public static string Workflow_Properties {
            get {
                return ResourceManager.GetString("Workflow_Properties", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyAcceptText {
            get {
                return ResourceManager.GetString("Workflow_PropertyAcceptText", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyAcceptWithNotesText {
            get {
                return ResourceManager.GetString("Workflow_PropertyAcceptWithNotesText", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyAddressList {
            get {
                return ResourceManager.GetString("Workflow_PropertyAddressList", resourceCulture);
            }
        }
    }
}
