namespace Dalritor.Common.Resource.Properties {
    public partial class Resources {
        
        public static string ModelName_RegExpressionMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_RegExpressionMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_RemoveRecord {
            get {
                return ResourceManager.GetString("ModelName_RemoveRecord", resourceCulture);
            }
        }
        
        public static string ModelName_ReplicateObject {
            get {
                return ResourceManager.GetString("ModelName_ReplicateObject", resourceCulture);
            }
        }
        
        public static string ModelName_ReplicateObjectDescription {
            get {
                return ResourceManager.GetString("ModelName_ReplicateObjectDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ReplicateToAllNodes {
            get {
                return ResourceManager.GetString("ModelName_ReplicateToAllNodes", resourceCulture);
            }
        }
        
        public static string ModelName_ReplicateToAllNodesDescription {
            get {
                return ResourceManager.GetString("ModelName_ReplicateToAllNodesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_Replication {
            get {
                return ResourceManager.GetString("ModelName_Replication", resourceCulture);
            }
        }
        
        public static string ModelName_ReplicationDescription {
            get {
                return ResourceManager.GetString("ModelName_ReplicationDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ReplicationList {
            get {
                return ResourceManager.GetString("ModelName_ReplicationList", resourceCulture);
            }
        }
        
        public static string ModelName_ReplicationListDescription {
            get {
                return ResourceManager.GetString("ModelName_ReplicationListDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ResultTypeValue {
            get {
                return ResourceManager.GetString("ModelName_ResultTypeValue", resourceCulture);
            }
        }
        
        public static string ModelName_ResultTypeValueDescription {
            get {
                return ResourceManager.GetString("ModelName_ResultTypeValueDescription", resourceCulture);
            }
        }
        
        public static string ModelName_RoleInherited {
            get {
                return ResourceManager.GetString("ModelName_RoleInherited", resourceCulture);
            }
        }
        
        public static string ModelName_RolePersonal {
            get {
                return ResourceManager.GetString("ModelName_RolePersonal", resourceCulture);
            }
        }
        
        public static string ModelName_RotatingSpeed {
            get {
                return ResourceManager.GetString("ModelName_RotatingSpeed", resourceCulture);
            }
        }
        
        public static string ModelName_Saturday {
            get {
                return ResourceManager.GetString("ModelName_Saturday", resourceCulture);
            }
        }
        
        public static string ModelName_SaveWithMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_SaveWithMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_SaveWithMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_SaveWithMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_SaveWithValue {
            get {
                return ResourceManager.GetString("ModelName_SaveWithValue", resourceCulture);
            }
        }
        
        public static string ModelName_SaveWithValueDescription {
            get {
                return ResourceManager.GetString("ModelName_SaveWithValueDescription", resourceCulture);
            }
        }
        
        public static string ModelName_Scale {
            get {
                return ResourceManager.GetString("ModelName_Scale", resourceCulture);
            }
        }
        
        public static string ModelName_ScaleDescription {
            get {
                return ResourceManager.GetString("ModelName_ScaleDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ScheduleDescription {
            get {
                return ResourceManager.GetString("ModelName_ScheduleDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ScheduleDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ScheduleDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_ScheduleDisplayProperty {
            get {
                return ResourceManager.GetString("ModelName_ScheduleDisplayProperty", resourceCulture);
            }
        }
        
        public static string ModelName_ScheduleDisplayPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ScheduleDisplayPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ScheduleEditor {
            get {
                return ResourceManager.GetString("ModelName_ScheduleEditor", resourceCulture);
            }
        }
        
        public static string ModelName_Search {
            get {
                return ResourceManager.GetString("ModelName_Search", resourceCulture);
            }
        }
        
        public static string ModelName_SearchMetaPropertyDisplayName {
            get {
                return ResourceManager.GetString("ModelName_SearchMetaPropertyDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_SearchQueries {
            get {
                return ResourceManager.GetString("ModelName_SearchQueries", resourceCulture);
            }
        }
        
        public static string ModelName_SearchQuery_EntityType {
            get {
                return ResourceManager.GetString("ModelName_SearchQuery_EntityType", resourceCulture);
            }
        }
        
        public static string ModelName_SearchQuery_Filter {
            get {
                return ResourceManager.GetString("ModelName_SearchQuery_Filter", resourceCulture);
            }
        }
        
        public static string ModelName_SearchQuery_Name {
            get {
                return ResourceManager.GetString("ModelName_SearchQuery_Name", resourceCulture);
            }
        }
        
        public static string ModelName_SearchQuery_SearchForHierarchy {
            get {
                return ResourceManager.GetString("ModelName_SearchQuery_SearchForHierarchy", resourceCulture);
            }
        }
        
        public static string ModelName_SearchQuery_SearchInChildTypes {
            get {
                return ResourceManager.GetString("ModelName_SearchQuery_SearchInChildTypes", resourceCulture);
            }
        }
        
        public static string ModelName_SearchQuerySpecified {
            get {
                return ResourceManager.GetString("ModelName_SearchQuerySpecified", resourceCulture);
            }
        }
        
        public static string ModelName_Second {
            get {
                return ResourceManager.GetString("ModelName_Second", resourceCulture);
            }
        }
        
        public static string ModelName_SendCountDisplayName {
            get {
                return ResourceManager.GetString("ModelName_SendCountDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_SendEmailActivityDisplayName {
            get {
                return ResourceManager.GetString("ModelName_SendEmailActivityDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_SendFromDateDisplayName {
            get {
                return ResourceManager.GetString("ModelName_SendFromDateDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_SendPeriodDisplayName {
            get {
                return ResourceManager.GetString("ModelName_SendPeriodDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_September {
            get {
                return ResourceManager.GetString("ModelName_September", resourceCulture);
            }
        }
        
        public static string ModelName_SequenceAuthorAcceptActivity {
            get {
                return ResourceManager.GetString("ModelName_SequenceAuthorAcceptActivity", resourceCulture);
            }
        }
        
        public static string ModelName_SequenceUserAcceptActivity {
            get {
                return ResourceManager.GetString("ModelName_SequenceUserAcceptActivity", resourceCulture);
            }
        }
        
        public static string ModelName_SettingAppearance {
            get {
                return ResourceManager.GetString("ModelName_SettingAppearance", resourceCulture);
            }
        }
        
        public static string ModelName_SettingCategoryDbConnection {
            get {
                return ResourceManager.GetString("ModelName_SettingCategoryDbConnection", resourceCulture);
            }
        }
        
        public static string ModelName_SettingCategoryFolders {
            get {
                return ResourceManager.GetString("ModelName_SettingCategoryFolders", resourceCulture);
            }
        }
        
        public static string ModelName_SettingCategoryLog {
            get {
                return ResourceManager.GetString("ModelName_SettingCategoryLog", resourceCulture);
            }
        }
        
        public static string ModelName_SettingCategoryMisc {
            get {
                return ResourceManager.GetString("ModelName_SettingCategoryMisc", resourceCulture);
            }
        }
        
        public static string ModelName_SettingCategoryMisc2 {
            get {
                return ResourceManager.GetString("ModelName_SettingCategoryMisc2", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionAdvancedUserMode {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionAdvancedUserMode", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionExpandListsAuto {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionExpandListsAuto", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionLogsDirectory {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionLogsDirectory", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionLogUpdateInterval {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionLogUpdateInterval", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionSharedDirectory {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionSharedDirectory", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionShowPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionShowPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionSqlCommandTimeout {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionSqlCommandTimeout", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionSupportEMail {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionSupportEMail", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionUICulture {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionUICulture", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionUploadDirectory1 {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionUploadDirectory1", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDescriptionUseModelLocalCache {
            get {
                return ResourceManager.GetString("ModelName_SettingDescriptionUseModelLocalCache", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplayAdvancedUserMode {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplayAdvancedUserMode", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplayExpandListsAuto {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplayExpandListsAuto", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplayLogsDirectory {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplayLogsDirectory", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplayLogUpdateInterval {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplayLogUpdateInterval", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplayNewVersionDirectory {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplayNewVersionDirectory", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplaySharedDirectory {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplaySharedDirectory", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplayShowPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplayShowPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplaySqlCommandTimeout {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplaySqlCommandTimeout", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplaySupportEMail {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplaySupportEMail", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplayUICulture {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplayUICulture", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplayUploadDirectory {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplayUploadDirectory", resourceCulture);
            }
        }
        
        public static string ModelName_SettingDisplayUseModelLocalCache {
            get {
                return ResourceManager.GetString("ModelName_SettingDisplayUseModelLocalCache", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDescriptionCatalogOpenLevels {
            get {
                return ResourceManager.GetString("ModelName_SettingsDescriptionCatalogOpenLevels", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDescriptionConfirmEditCancel {
            get {
                return ResourceManager.GetString("ModelName_SettingsDescriptionConfirmEditCancel", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDescriptionHideProductInfo {
            get {
                return ResourceManager.GetString("ModelName_SettingsDescriptionHideProductInfo", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDescriptionShowExpressionHelpName {
            get {
                return ResourceManager.GetString("ModelName_SettingsDescriptionShowExpressionHelpName", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDescriptionSphinxConnectionString {
            get {
                return ResourceManager.GetString("ModelName_SettingsDescriptionSphinxConnectionString", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDescriptionUseSimplifiedFilterEditor {
            get {
                return ResourceManager.GetString("ModelName_SettingsDescriptionUseSimplifiedFilterEditor", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDisplayCatalogOpenLevels {
            get {
                return ResourceManager.GetString("ModelName_SettingsDisplayCatalogOpenLevels", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDisplayConfirmEditCancel {
            get {
                return ResourceManager.GetString("ModelName_SettingsDisplayConfirmEditCancel", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDisplayHideProductInfo {
            get {
                return ResourceManager.GetString("ModelName_SettingsDisplayHideProductInfo", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDisplayShowExpressionHelpName {
            get {
                return ResourceManager.GetString("ModelName_SettingsDisplayShowExpressionHelpName", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDisplaySignalRConnectionString {
            get {
                return ResourceManager.GetString("ModelName_SettingsDisplaySignalRConnectionString", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDisplaySphinxConnectionString {
            get {
                return ResourceManager.GetString("ModelName_SettingsDisplaySphinxConnectionString", resourceCulture);
            }
        }
        
        public static string ModelName_SettingsDisplayUseSimplifiedFilterEditor {
            get {
                return ResourceManager.GetString("ModelName_SettingsDisplayUseSimplifiedFilterEditor", resourceCulture);
            }
        }
        
        public static string ModelName_ShowChangedToUser {
            get {
                return ResourceManager.GetString("ModelName_ShowChangedToUser", resourceCulture);
            }
        }
        
        public static string ModelName_ShowChildEntities {
            get {
                return ResourceManager.GetString("ModelName_ShowChildEntities", resourceCulture);
            }
        }
        
        public static string ModelName_ShowChildEntitiesDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowChildEntitiesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowDateTime {
            get {
                return ResourceManager.GetString("ModelName_ShowDateTime", resourceCulture);
            }
        }
        
        public static string ModelName_ShowDateTimeDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowDateTimeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowDetails {
            get {
                return ResourceManager.GetString("ModelName_ShowDetails", resourceCulture);
            }
        }
        
        public static string ModelName_ShowDetailsDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowDetailsDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowEntities {
            get {
                return ResourceManager.GetString("ModelName_ShowEntities", resourceCulture);
            }
        }
        
        public static string ModelName_ShowEntitiesDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowEntitiesDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowEntityTypesDialog {
            get {
                return ResourceManager.GetString("ModelName_ShowEntityTypesDialog", resourceCulture);
            }
        }
        
        public static string ModelName_ShowEntityTypesDialogDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowEntityTypesDialogDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowInGridDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowInGridDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowInGridDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ShowInGridDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_ShowInheritance {
            get {
                return ResourceManager.GetString("ModelName_ShowInheritance", resourceCulture);
            }
        }
        
        public static string ModelName_ShowInheritanceDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowInheritanceDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowNewChangesActivity {
            get {
                return ResourceManager.GetString("ModelName_ShowNewChangesActivity", resourceCulture);
            }
        }
        
        public static string ModelName_ShowNewChangesToAuthorActivity {
            get {
                return ResourceManager.GetString("ModelName_ShowNewChangesToAuthorActivity", resourceCulture);
            }
        }
        
        public static string ModelName_ShowOnDiagramDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowOnDiagramDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowOnDiagramDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ShowOnDiagramDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_ShowOnEdit {
            get {
                return ResourceManager.GetString("ModelName_ShowOnEdit", resourceCulture);
            }
        }
        
        public static string ModelName_ShowOnEditDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowOnEditDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowOnMapDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowOnMapDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowOnMapDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ShowOnMapDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_ShowProgressOnSave {
            get {
                return ResourceManager.GetString("ModelName_ShowProgressOnSave", resourceCulture);
            }
        }
        
        public static string ModelName_ShowProgressOnSaveDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowProgressOnSaveDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowValueCaptionDescription {
            get {
                return ResourceManager.GetString("ModelName_ShowValueCaptionDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ShowValueCaptionDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ShowValueCaptionDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_SimpleText {
            get {
                return ResourceManager.GetString("ModelName_SimpleText", resourceCulture);
            }
        }
        
        public static string ModelName_Size {
            get {
                return ResourceManager.GetString("ModelName_Size", resourceCulture);
            }
        }
        
        public static string ModelName_Sorting {
            get {
                return ResourceManager.GetString("ModelName_Sorting", resourceCulture);
            }
        }
        
        public static string ModelName_SortType_Ascending {
            get {
                return ResourceManager.GetString("ModelName_SortType_Ascending", resourceCulture);
            }
        }
        
        public static string ModelName_SortType_Descending {
            get {
                return ResourceManager.GetString("ModelName_SortType_Descending", resourceCulture);
            }
        }
        
        public static string ModelName_SortType_None {
            get {
                return ResourceManager.GetString("ModelName_SortType_None", resourceCulture);
            }
        }
        
        public static string ModelName_Speed {
            get {
                return ResourceManager.GetString("ModelName_Speed", resourceCulture);
            }
        }
        
        public static string ModelName_Square {
            get {
                return ResourceManager.GetString("ModelName_Square", resourceCulture);
            }
        }
        
        public static string ModelName_StateChange_Reason {
            get {
                return ResourceManager.GetString("ModelName_StateChange_Reason", resourceCulture);
            }
        }
        
        public static string ModelName_StateChange_State {
            get {
                return ResourceManager.GetString("ModelName_StateChange_State", resourceCulture);
            }
        }
        
        public static string ModelName_StateChanged {
            get {
                return ResourceManager.GetString("ModelName_StateChanged", resourceCulture);
            }
        }
        
        public static string ModelName_StateSetMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_StateSetMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_StateSetMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_StateSetMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_StateSetProperty {
            get {
                return ResourceManager.GetString("ModelName_StateSetProperty", resourceCulture);
            }
        }
        
        public static string ModelName_StateSetPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_StateSetPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_Sunday {
            get {
                return ResourceManager.GetString("ModelName_Sunday", resourceCulture);
            }
        }
        
        public static string ModelName_SwitchFunction_Option {
            get {
                return ResourceManager.GetString("ModelName_SwitchFunction_Option", resourceCulture);
            }
        }
        
        public static string ModelName_SwitchFunction_Options {
            get {
                return ResourceManager.GetString("ModelName_SwitchFunction_Options", resourceCulture);
            }
        }
        
        public static string ModelName_SwitchFunction_Result {
            get {
                return ResourceManager.GetString("ModelName_SwitchFunction_Result", resourceCulture);
            }
        }
        
        public static string ModelName_SystemInfoMeta_Description {
            get {
                return ResourceManager.GetString("ModelName_SystemInfoMeta_Description", resourceCulture);
            }
        }
        
        public static string ModelName_SystemInfoMeta_DisplayName {
            get {
                return ResourceManager.GetString("ModelName_SystemInfoMeta_DisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_SystemInfoName_Description {
            get {
                return ResourceManager.GetString("ModelName_SystemInfoName_Description", resourceCulture);
            }
        }
        
        public static string ModelName_SystemInfoName_DisplayName {
            get {
                return ResourceManager.GetString("ModelName_SystemInfoName_DisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_SystemOnlyMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_SystemOnlyMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_SystemOnlyMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_SystemOnlyMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_SystemOnlyProperty {
            get {
                return ResourceManager.GetString("ModelName_SystemOnlyProperty", resourceCulture);
            }
        }
        
        public static string ModelName_SystemOnlyPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_SystemOnlyPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_TakeCaptionFromCatalogType {
            get {
                return ResourceManager.GetString("ModelName_TakeCaptionFromCatalogType", resourceCulture);
            }
        }
        
        public static string ModelName_TakeCaptionFromCatalogTypeDescription {
            get {
                return ResourceManager.GetString("ModelName_TakeCaptionFromCatalogTypeDescription", resourceCulture);
            }
        }
        
        public static string ModelName_TargetPointDisplayName {
            get {
                return ResourceManager.GetString("ModelName_TargetPointDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_Temperature {
            get {
                return ResourceManager.GetString("ModelName_Temperature", resourceCulture);
            }
        }
        
        public static string ModelName_Third {
            get {
                return ResourceManager.GetString("ModelName_Third", resourceCulture);
            }
        }
        
        public static string ModelName_Thursday {
            get {
                return ResourceManager.GetString("ModelName_Thursday", resourceCulture);
            }
        }
        
        public static string ModelName_TimePeriodEnum_All {
            get {
                return ResourceManager.GetString("ModelName_TimePeriodEnum_All", resourceCulture);
            }
        }
        
        public static string ModelName_TimePeriodEnum_HalfYear {
            get {
                return ResourceManager.GetString("ModelName_TimePeriodEnum_HalfYear", resourceCulture);
            }
        }
        
        public static string ModelName_TimePeriodEnum_Month {
            get {
                return ResourceManager.GetString("ModelName_TimePeriodEnum_Month", resourceCulture);
            }
        }
        
        public static string ModelName_TimePeriodEnum_Quater {
            get {
                return ResourceManager.GetString("ModelName_TimePeriodEnum_Quater", resourceCulture);
            }
        }
        
        public static string ModelName_TimePeriodEnum_Year {
            get {
                return ResourceManager.GetString("ModelName_TimePeriodEnum_Year", resourceCulture);
            }
        }
        
        public static string ModelName_TimeSpanEditor {
            get {
                return ResourceManager.GetString("ModelName_TimeSpanEditor", resourceCulture);
            }
        }
        
        public static string ModelName_TimeSpanUnitDay {
            get {
                return ResourceManager.GetString("ModelName_TimeSpanUnitDay", resourceCulture);
            }
        }
        
        public static string ModelName_TimeSpanUnitHour {
            get {
                return ResourceManager.GetString("ModelName_TimeSpanUnitHour", resourceCulture);
            }
        }
        
        public static string ModelName_TimeSpanUnitMinute {
            get {
                return ResourceManager.GetString("ModelName_TimeSpanUnitMinute", resourceCulture);
            }
        }
        
        public static string ModelName_TimeSpanUnitSecond {
            get {
                return ResourceManager.GetString("ModelName_TimeSpanUnitSecond", resourceCulture);
            }
        }
        
        public static string ModelName_TimeSpanUnitWeek {
            get {
                return ResourceManager.GetString("ModelName_TimeSpanUnitWeek", resourceCulture);
            }
        }
        
        public static string ModelName_ToirCustomMethod {
            get {
                return ResourceManager.GetString("ModelName_ToirCustomMethod", resourceCulture);
            }
        }
        
        public static string ModelName_Torgue {
            get {
                return ResourceManager.GetString("ModelName_Torgue", resourceCulture);
            }
        }
        
        public static string ModelName_Transparency {
            get {
                return ResourceManager.GetString("ModelName_Transparency", resourceCulture);
            }
        }
        
        public static string ModelName_TransparencyDescription {
            get {
                return ResourceManager.GetString("ModelName_TransparencyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_TreeViewDescription {
            get {
                return ResourceManager.GetString("ModelName_TreeViewDescription", resourceCulture);
            }
        }
        
        public static string ModelName_TreeViewDisplay {
            get {
                return ResourceManager.GetString("ModelName_TreeViewDisplay", resourceCulture);
            }
        }
        
        public static string ModelName_Tuesday {
            get {
                return ResourceManager.GetString("ModelName_Tuesday", resourceCulture);
            }
        }
        
        public static string ModelName_TwoWeeks {
            get {
                return ResourceManager.GetString("ModelName_TwoWeeks", resourceCulture);
            }
        }
        
        public static string ModelName_TypeDataMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_TypeDataMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_TypeDataMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_TypeDataMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_TypeOfArrayElements {
            get {
                return ResourceManager.GetString("ModelName_TypeOfArrayElements", resourceCulture);
            }
        }
        
        public static string ModelName_TypeOfArrayElementsDescription {
            get {
                return ResourceManager.GetString("ModelName_TypeOfArrayElementsDescription", resourceCulture);
            }
        }
        
        public static string ModelName_UIDescription {
            get {
                return ResourceManager.GetString("ModelName_UIDescription", resourceCulture);
            }
        }
        
        public static string ModelName_UIDisplayName {
            get {
                return ResourceManager.GetString("ModelName_UIDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_UniqueItemsOnlyDisplayName {
            get {
                return ResourceManager.GetString("ModelName_UniqueItemsOnlyDisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_UniqueItemsOnlyPropertyNameDescription {
            get {
                return ResourceManager.GetString("ModelName_UniqueItemsOnlyPropertyNameDescription", resourceCulture);
            }
        }
        
        public static string ModelName_UniqueMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_UniqueMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_UniqueMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_UniqueMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_UnitOfMeasure {
            get {
                return ResourceManager.GetString("ModelName_UnitOfMeasure", resourceCulture);
            }
        }
        
        public static string ModelName_UnitOfMeasureDescription {
            get {
                return ResourceManager.GetString("ModelName_UnitOfMeasureDescription", resourceCulture);
            }
        }
        
        public static string ModelName_UnitOfMeasureKind {
            get {
                return ResourceManager.GetString("ModelName_UnitOfMeasureKind", resourceCulture);
            }
        }
        
        public static string ModelName_UnitOfMeasureKindDescription {
            get {
                return ResourceManager.GetString("ModelName_UnitOfMeasureKindDescription", resourceCulture);
            }
        }
        
        public static string ModelName_UnitOfMeasureMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_UnitOfMeasureMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_UnitOfMeasureMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_UnitOfMeasureMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_UseEditorFormValue {
            get {
                return ResourceManager.GetString("ModelName_UseEditorFormValue", resourceCulture);
            }
        }
        
        public static string ModelName_UseEditorFormValueDescription {
            get {
                return ResourceManager.GetString("ModelName_UseEditorFormValueDescription", resourceCulture);
            }
        }
        
        public static string ModelName_UseInCode_Description {
            get {
                return ResourceManager.GetString("ModelName_UseInCode_Description", resourceCulture);
            }
        }
        
        public static string ModelName_UseInCode_DisplayName {
            get {
                return ResourceManager.GetString("ModelName_UseInCode_DisplayName", resourceCulture);
            }
        }
        
        public static string ModelName_UserData_Group {
            get {
                return ResourceManager.GetString("ModelName_UserData_Group", resourceCulture);
            }
        }
        
        public static string ModelName_UserData_IsActive {
            get {
                return ResourceManager.GetString("ModelName_UserData_IsActive", resourceCulture);
            }
        }
    }
}
