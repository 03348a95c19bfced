namespace Dalritor.Common.Resource.Properties {
    public partial class Resources {
        
        public static string ModelName_Criteria {
            get {
                return ResourceManager.GetString("ModelName_Criteria", resourceCulture);
            }
        }
        
        public static string ModelName_CriteriaDescription {
            get {
                return ResourceManager.GetString("ModelName_CriteriaDescription", resourceCulture);
            }
        }
        
        public static string ModelName_CurrentStrenth {
            get {
                return ResourceManager.GetString("ModelName_CurrentStrenth", resourceCulture);
            }
        }
        
        public static string ModelName_CustomParallelActivity {
            get {
                return ResourceManager.GetString("ModelName_CustomParallelActivity", resourceCulture);
            }
        }
        
        public static string ModelName_Daily {
            get {
                return ResourceManager.GetString("ModelName_Daily", resourceCulture);
            }
        }
        
        public static string ModelName_Dash {
            get {
                return ResourceManager.GetString("ModelName_Dash", resourceCulture);
            }
        }
        
        public static string ModelName_DashDescription {
            get {
                return ResourceManager.GetString("ModelName_DashDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DashStyleCustom {
            get {
                return ResourceManager.GetString("ModelName_DashStyleCustom", resourceCulture);
            }
        }
        
        public static string ModelName_DashStyleDash {
            get {
                return ResourceManager.GetString("ModelName_DashStyleDash", resourceCulture);
            }
        }
        
        public static string ModelName_DashStyleDashDot {
            get {
                return ResourceManager.GetString("ModelName_DashStyleDashDot", resourceCulture);
            }
        }
        
        public static string ModelName_DashStyleDashDotDot {
            get {
                return ResourceManager.GetString("ModelName_DashStyleDashDotDot", resourceCulture);
            }
        }
        
        public static string ModelName_DashStyleDot {
            get {
                return ResourceManager.GetString("ModelName_DashStyleDot", resourceCulture);
            }
        }
        
        public static string ModelName_DashStyleSolid {
            get {
                return ResourceManager.GetString("ModelName_DashStyleSolid", resourceCulture);
            }
        }
        
        public static string ModelName_DataChildTypesDescription {
            get {
                return ResourceManager.GetString("ModelName_DataChildTypesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DataChildTypesDisplayName {
            get {
                return ResourceManager.GetString("ModelName_DataChildTypesDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_DataDescription {
            get {
                return ResourceManager.GetString("ModelName_DataDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DataDisplayName {
            get {
                return ResourceManager.GetString("ModelName_DataDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_DataEnterInstructionDescription {
            get {
                return ResourceManager.GetString("ModelName_DataEnterInstructionDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DataEnterInstructionDisplayName {
            get {
                return ResourceManager.GetString("ModelName_DataEnterInstructionDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_DataFilterDescription {
            get {
                return ResourceManager.GetString("ModelName_DataFilterDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DataFilterDisplayName {
            get {
                return ResourceManager.GetString("ModelName_DataFilterDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_DataIncludeChildrenDescription {
            get {
                return ResourceManager.GetString("ModelName_DataIncludeChildrenDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DataIncludeChildrenDisplayName {
            get {
                return ResourceManager.GetString("ModelName_DataIncludeChildrenDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_DataTypeEditor {
            get {
                return ResourceManager.GetString("ModelName_DataTypeEditor", resourceCulture);
            }
        }
        
        public static string ModelName_DateFormat {
            get {
                return ResourceManager.GetString("ModelName_DateFormat", resourceCulture);
            }
        }
        
        public static string ModelName_DateFormatDescription {
            get {
                return ResourceManager.GetString("ModelName_DateFormatDescription", resourceCulture);
            }
        }
        
        public static string ModelName_Day {
            get {
                return ResourceManager.GetString("ModelName_Day", resourceCulture);
            }
        }
        
        public static string ModelName_December {
            get {
                return ResourceManager.GetString("ModelName_December", resourceCulture);
            }
        }
        
        public static string ModelName_DefaultExpressionType {
            get {
                return ResourceManager.GetString("ModelName_DefaultExpressionType", resourceCulture);
            }
        }
        
        public static string ModelName_DefaultExpressionTypeDescription {
            get {
                return ResourceManager.GetString("ModelName_DefaultExpressionTypeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DefaultValue {
            get {
                return ResourceManager.GetString("ModelName_DefaultValue", resourceCulture);
            }
        }
        
        public static string ModelName_DefaultValueFull {
            get {
                return ResourceManager.GetString("ModelName_DefaultValueFull", resourceCulture);
            }
        }
        
        public static string ModelName_DelayInitializeTimeoutEventCaption {
            get {
                return ResourceManager.GetString("ModelName_DelayInitializeTimeoutEventCaption", resourceCulture);
            }
        }
        
        public static string ModelName_DelayTimeoutDurationPropertyCaption {
            get {
                return ResourceManager.GetString("ModelName_DelayTimeoutDurationPropertyCaption", resourceCulture);
            }
        }
        
        public static string ModelName_DeletePolicy {
            get {
                return ResourceManager.GetString("ModelName_DeletePolicy", resourceCulture);
            }
        }
        
        public static string ModelName_DeletePolicyCascade {
            get {
                return ResourceManager.GetString("ModelName_DeletePolicyCascade", resourceCulture);
            }
        }
        
        public static string ModelName_DeletePolicyDescription {
            get {
                return ResourceManager.GetString("ModelName_DeletePolicyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DeletePolicyRemoveRefs {
            get {
                return ResourceManager.GetString("ModelName_DeletePolicyRemoveRefs", resourceCulture);
            }
        }
        
        public static string ModelName_DeletePolicyRestrict {
            get {
                return ResourceManager.GetString("ModelName_DeletePolicyRestrict", resourceCulture);
            }
        }
        
        public static string ModelName_DeletePolicyValue {
            get {
                return ResourceManager.GetString("ModelName_DeletePolicyValue", resourceCulture);
            }
        }
        
        public static string ModelName_DeletePolicyValueDescription {
            get {
                return ResourceManager.GetString("ModelName_DeletePolicyValueDescription", resourceCulture);
            }
        }
        
        public static string ModelName_Description {
            get {
                return ResourceManager.GetString("ModelName_Description", resourceCulture);
            }
        }
        
        public static string ModelName_DescriptionDescription {
            get {
                return ResourceManager.GetString("ModelName_DescriptionDescription", resourceCulture);
            }
        }
        
        public static string ModelName_Details {
            get {
                return ResourceManager.GetString("ModelName_Details", resourceCulture);
            }
        }
        
        public static string ModelName_DetailsDescription {
            get {
                return ResourceManager.GetString("ModelName_DetailsDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DevexpressControlsStyleName {
            get {
                return ResourceManager.GetString("ModelName_DevexpressControlsStyleName", resourceCulture);
            }
        }
        
        public static string ModelName_Diagram {
            get {
                return ResourceManager.GetString("ModelName_Diagram", resourceCulture);
            }
        }
        
        public static string ModelName_DiagramDescription {
            get {
                return ResourceManager.GetString("ModelName_DiagramDescription", resourceCulture);
            }
        }
        
        public static string ModelName_Display {
            get {
                return ResourceManager.GetString("ModelName_Display", resourceCulture);
            }
        }
        
        public static string ModelName_DisplayName {
            get {
                return ResourceManager.GetString("ModelName_DisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_DisplayNameDescription {
            get {
                return ResourceManager.GetString("ModelName_DisplayNameDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DocumentAddAt {
            get {
                return ResourceManager.GetString("ModelName_DocumentAddAt", resourceCulture);
            }
        }
        
        public static string ModelName_DocumentAddBy {
            get {
                return ResourceManager.GetString("ModelName_DocumentAddBy", resourceCulture);
            }
        }
        
        public static string ModelName_DocumentDescription {
            get {
                return ResourceManager.GetString("ModelName_DocumentDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DocumentLocation {
            get {
                return ResourceManager.GetString("ModelName_DocumentLocation", resourceCulture);
            }
        }
        
        public static string ModelName_DocumentName {
            get {
                return ResourceManager.GetString("ModelName_DocumentName", resourceCulture);
            }
        }
        
        public static string ModelName_DocumentType {
            get {
                return ResourceManager.GetString("ModelName_DocumentType", resourceCulture);
            }
        }
        
        public static string ModelName_DocumentVersion {
            get {
                return ResourceManager.GetString("ModelName_DocumentVersion", resourceCulture);
            }
        }
        
        public static string ModelName_DropDownSelectorDescription {
            get {
                return ResourceManager.GetString("ModelName_DropDownSelectorDescription", resourceCulture);
            }
        }
        
        public static string ModelName_DropDownSelectorDisplayName {
            get {
                return ResourceManager.GetString("ModelName_DropDownSelectorDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_DuplicateDescriptorsCaption {
            get {
                return ResourceManager.GetString("ModelName_DuplicateDescriptorsCaption", resourceCulture);
            }
        }
        
        public static string ModelName_Duration {
            get {
                return ResourceManager.GetString("ModelName_Duration", resourceCulture);
            }
        }
        
        public static string ModelName_EditableDescription {
            get {
                return ResourceManager.GetString("ModelName_EditableDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EditableDisplayName {
            get {
                return ResourceManager.GetString("ModelName_EditableDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_EditDocuments {
            get {
                return ResourceManager.GetString("ModelName_EditDocuments", resourceCulture);
            }
        }
        
        public static string ModelName_EditModel {
            get {
                return ResourceManager.GetString("ModelName_EditModel", resourceCulture);
            }
        }
        
        public static string ModelName_EditModelView {
            get {
                return ResourceManager.GetString("ModelName_EditModelView", resourceCulture);
            }
        }
        
        public static string ModelName_EditorDescription {
            get {
                return ResourceManager.GetString("ModelName_EditorDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EditorDisplayName {
            get {
                return ResourceManager.GetString("ModelName_EditorDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_EditorFormFromProperty {
            get {
                return ResourceManager.GetString("ModelName_EditorFormFromProperty", resourceCulture);
            }
        }
        
        public static string ModelName_EditorFormFromPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_EditorFormFromPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EditorFormMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_EditorFormMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_EditorFormMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_EditorFormMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EditorFormSpecified {
            get {
                return ResourceManager.GetString("ModelName_EditorFormSpecified", resourceCulture);
            }
        }
        
        public static string ModelName_EditorFormValue {
            get {
                return ResourceManager.GetString("ModelName_EditorFormValue", resourceCulture);
            }
        }
        
        public static string ModelName_EditorFormValueDescription {
            get {
                return ResourceManager.GetString("ModelName_EditorFormValueDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EditorMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_EditorMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_EditorMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_EditorMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EditRecord {
            get {
                return ResourceManager.GetString("ModelName_EditRecord", resourceCulture);
            }
        }
        
        public static string ModelName_EditReports {
            get {
                return ResourceManager.GetString("ModelName_EditReports", resourceCulture);
            }
        }
        
        public static string ModelName_EMail_Entity {
            get {
                return ResourceManager.GetString("ModelName_EMail_Entity", resourceCulture);
            }
        }
        
        public static string ModelName_EMail_Selected {
            get {
                return ResourceManager.GetString("ModelName_EMail_Selected", resourceCulture);
            }
        }
        
        public static string ModelName_EmailBody {
            get {
                return ResourceManager.GetString("ModelName_EmailBody", resourceCulture);
            }
        }
        
        public static string ModelName_EmailEditor {
            get {
                return ResourceManager.GetString("ModelName_EmailEditor", resourceCulture);
            }
        }
        
        public static string ModelName_EmailGetDate {
            get {
                return ResourceManager.GetString("ModelName_EmailGetDate", resourceCulture);
            }
        }
        
        public static string ModelName_EmailPropertyDisplayName {
            get {
                return ResourceManager.GetString("ModelName_EmailPropertyDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_EmailReceiver {
            get {
                return ResourceManager.GetString("ModelName_EmailReceiver", resourceCulture);
            }
        }
        
        public static string ModelName_EmailSubject {
            get {
                return ResourceManager.GetString("ModelName_EmailSubject", resourceCulture);
            }
        }
        
        public static string ModelName_EndAcceptWorkflow {
            get {
                return ResourceManager.GetString("ModelName_EndAcceptWorkflow", resourceCulture);
            }
        }
        
        public static string ModelName_EntitiesOfType_Description {
            get {
                return ResourceManager.GetString("ModelName_EntitiesOfType_Description", resourceCulture);
            }
        }
        
        public static string ModelName_EntitiesOfType_DisplayName {
            get {
                return ResourceManager.GetString("ModelName_EntitiesOfType_DisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCatalogCurrentNumber {
            get {
                return ResourceManager.GetString("ModelName_EntityCatalogCurrentNumber", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCatalogUserFilter {
            get {
                return ResourceManager.GetString("ModelName_EntityCatalogUserFilter", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCheck_Condition {
            get {
                return ResourceManager.GetString("ModelName_EntityCheck_Condition", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCheck_Message {
            get {
                return ResourceManager.GetString("ModelName_EntityCheck_Message", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCheck_Type {
            get {
                return ResourceManager.GetString("ModelName_EntityCheck_Type", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCheck_UsedForAllChildTypes {
            get {
                return ResourceManager.GetString("ModelName_EntityCheck_UsedForAllChildTypes", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCheck_UsedForChildTypes {
            get {
                return ResourceManager.GetString("ModelName_EntityCheck_UsedForChildTypes", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCheckResult_Error {
            get {
                return ResourceManager.GetString("ModelName_EntityCheckResult_Error", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCheckResult_Warning {
            get {
                return ResourceManager.GetString("ModelName_EntityCheckResult_Warning", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCollectionItemTypeName {
            get {
                return ResourceManager.GetString("ModelName_EntityCollectionItemTypeName", resourceCulture);
            }
        }
        
        public static string ModelName_EntityCollectionProviderCount {
            get {
                return ResourceManager.GetString("ModelName_EntityCollectionProviderCount", resourceCulture);
            }
        }
        
        public static string ModelName_EntityMethodRunAtDescription {
            get {
                return ResourceManager.GetString("ModelName_EntityMethodRunAtDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EntityMethodRunAtDisplayName {
            get {
                return ResourceManager.GetString("ModelName_EntityMethodRunAtDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotification_MessageBody {
            get {
                return ResourceManager.GetString("ModelName_EntityNotification_MessageBody", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotification_MessageBodyType {
            get {
                return ResourceManager.GetString("ModelName_EntityNotification_MessageBodyType", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotification_MessageTopic {
            get {
                return ResourceManager.GetString("ModelName_EntityNotification_MessageTopic", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotificationCriteria_Attachment {
            get {
                return ResourceManager.GetString("ModelName_EntityNotificationCriteria_Attachment", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotificationCriteria_DateFrom {
            get {
                return ResourceManager.GetString("ModelName_EntityNotificationCriteria_DateFrom", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotificationCriteria_GroupMessages {
            get {
                return ResourceManager.GetString("ModelName_EntityNotificationCriteria_GroupMessages", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotificationCriteria_Message {
            get {
                return ResourceManager.GetString("ModelName_EntityNotificationCriteria_Message", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotificationCriteria_ReminderConditions {
            get {
                return ResourceManager.GetString("ModelName_EntityNotificationCriteria_ReminderConditions", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotificationCriteria_SendPeriod {
            get {
                return ResourceManager.GetString("ModelName_EntityNotificationCriteria_SendPeriod", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotificationCriteria_SendQuantity {
            get {
                return ResourceManager.GetString("ModelName_EntityNotificationCriteria_SendQuantity", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotificationCriteria_ShowBeforeSending {
            get {
                return ResourceManager.GetString("ModelName_EntityNotificationCriteria_ShowBeforeSending", resourceCulture);
            }
        }
        
        public static string ModelName_EntityNotificationCriteria_SubscriberAddresses {
            get {
                return ResourceManager.GetString("ModelName_EntityNotificationCriteria_SubscriberAddresses", resourceCulture);
            }
        }
        
        public static string ModelName_EntityOrder {
            get {
                return ResourceManager.GetString("ModelName_EntityOrder", resourceCulture);
            }
        }
        
        public static string ModelName_EntityOrderDescription {
            get {
                return ResourceManager.GetString("ModelName_EntityOrderDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EntityOrderMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_EntityOrderMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_EntityOrderMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_EntityOrderMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EntityReplicationNode_NodeCode {
            get {
                return ResourceManager.GetString("ModelName_EntityReplicationNode_NodeCode", resourceCulture);
            }
        }
        
        public static string ModelName_EntityReplicationNode_NodeDescription {
            get {
                return ResourceManager.GetString("ModelName_EntityReplicationNode_NodeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EntityStateDescription {
            get {
                return ResourceManager.GetString("ModelName_EntityStateDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EntityStateDisplayName {
            get {
                return ResourceManager.GetString("ModelName_EntityStateDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_EntityStateName {
            get {
                return ResourceManager.GetString("ModelName_EntityStateName", resourceCulture);
            }
        }
        
        public static string ModelName_EntitySubCollectionEnableEditName {
            get {
                return ResourceManager.GetString("ModelName_EntitySubCollectionEnableEditName", resourceCulture);
            }
        }
        
        public static string ModelName_EntityTypeIndex {
            get {
                return ResourceManager.GetString("ModelName_EntityTypeIndex", resourceCulture);
            }
        }
        
        public static string ModelName_EntityTypeIndexConditionDisplayName {
            get {
                return ResourceManager.GetString("ModelName_EntityTypeIndexConditionDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_EntityTypeIndexViolationTextDisplayName {
            get {
                return ResourceManager.GetString("ModelName_EntityTypeIndexViolationTextDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_EntityVersionSettingsDescription {
            get {
                return ResourceManager.GetString("ModelName_EntityVersionSettingsDescription", resourceCulture);
            }
        }
        
        public static string ModelName_EntityVersionSettingsDisplayName {
            get {
                return ResourceManager.GetString("ModelName_EntityVersionSettingsDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_ExecuteRight {
            get {
                return ResourceManager.GetString("ModelName_ExecuteRight", resourceCulture);
            }
        }
        
        public static string ModelName_ExportOptions {
            get {
                return ResourceManager.GetString("ModelName_ExportOptions", resourceCulture);
            }
        }
        
        public static string ModelName_ExportOptionsDescription {
            get {
                return ResourceManager.GetString("ModelName_ExportOptionsDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ExportOptionsMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_ExportOptionsMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_ExportOptionsMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ExportOptionsMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_Expression {
            get {
                return ResourceManager.GetString("ModelName_Expression", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggCount_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggCount_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggCount_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggCount_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggCreateArray_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggCreateArray_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggCreateArray_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggCreateArray_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggDefValue_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggDefValue_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggDefValue_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggDefValue_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggDefValue_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggDefValue_3", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggIntersectRanges_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggIntersectRanges_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggIntersectRanges_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggIntersectRanges_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggIntersectRanges_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggIntersectRanges_3", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggIntersectRanges_4 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggIntersectRanges_4", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggIntersectRanges_5 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggIntersectRanges_5", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggMinMax_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggMinMax_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggMinMax_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggMinMax_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggOrder_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggOrder_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggOrder_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggOrder_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggSorted_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggSorted_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_AggSorted_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_AggSorted_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Approx_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Approx_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Approx_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Approx_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Approx_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Approx_3", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayContains_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayContains_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayContains_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayContains_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayCreateByCondition_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayCreateByCondition_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayCreateByCondition_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayCreateByCondition_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayDef_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayDef_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayDef_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayDef_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayDef_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayDef_3", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayDef_4 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayDef_4", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayIntersect_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayIntersect_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayIntersect_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayIntersect_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayProperty_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayProperty_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayProperty_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayProperty_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArrayProperty_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArrayProperty_3", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArraySimple_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArraySimple_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ArraySimple_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ArraySimple_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Between_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Between_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Between_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Between_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Between_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Between_3", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Catalog_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Catalog_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Catalog_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Catalog_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Catalog_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Catalog_3", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Catalog_4 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Catalog_4", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Contains_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Contains_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_Contains_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Contains_2", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ContainsIC_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ContainsIC_1", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionArg_ContainsIC_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ContainsIC_2", resourceCulture);
            }
        }
    }
}
