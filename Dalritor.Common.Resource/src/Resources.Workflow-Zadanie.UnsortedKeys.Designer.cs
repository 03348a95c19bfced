namespace Dalritor.Common.Resource.Properties {
    public partial class Resources {
        
        public static string Workflow_PropertyAddUsersExpressionGroup {
            get {
                return ResourceManager.GetString("Workflow_PropertyAddUsersExpressionGroup", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyAddUsersExpressionGroups {
            get {
                return ResourceManager.GetString("Workflow_PropertyAddUsersExpressionGroups", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyAddUsersUserOrGroup {
            get {
                return ResourceManager.GetString("Workflow_PropertyAddUsersUserOrGroup", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyAddUsersValue {
            get {
                return ResourceManager.GetString("Workflow_PropertyAddUsersValue", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyAddUsersValues {
            get {
                return ResourceManager.GetString("Workflow_PropertyAddUsersValues", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyAttachDocuments {
            get {
                return ResourceManager.GetString("Workflow_PropertyAttachDocuments", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyAttachmentList {
            get {
                return ResourceManager.GetString("Workflow_PropertyAttachmentList", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyBookmarkName {
            get {
                return ResourceManager.GetString("Workflow_PropertyBookmarkName", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyButtonText {
            get {
                return ResourceManager.GetString("Workflow_PropertyButtonText", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyButtonTextConfirm {
            get {
                return ResourceManager.GetString("Workflow_PropertyButtonTextConfirm", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyButtonTextExecute {
            get {
                return ResourceManager.GetString("Workflow_PropertyButtonTextExecute", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyCode {
            get {
                return ResourceManager.GetString("Workflow_PropertyCode", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyCommandName {
            get {
                return ResourceManager.GetString("Workflow_PropertyCommandName", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyCompletionCondition {
            get {
                return ResourceManager.GetString("Workflow_PropertyCompletionCondition", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyConditionExpression {
            get {
                return ResourceManager.GetString("Workflow_PropertyConditionExpression", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyConfirmationNeeded {
            get {
                return ResourceManager.GetString("Workflow_PropertyConfirmationNeeded", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyContextType {
            get {
                return ResourceManager.GetString("Workflow_PropertyContextType", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyDeclineText {
            get {
                return ResourceManager.GetString("Workflow_PropertyDeclineText", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyDeleteValue {
            get {
                return ResourceManager.GetString("Workflow_PropertyDeleteValue", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyDuration {
            get {
                return ResourceManager.GetString("Workflow_PropertyDuration", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyEntityTypeName {
            get {
                return ResourceManager.GetString("Workflow_PropertyEntityTypeName", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyExpirationTime {
            get {
                return ResourceManager.GetString("Workflow_PropertyExpirationTime", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyExpression {
            get {
                return ResourceManager.GetString("Workflow_PropertyExpression", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyFalseLabel {
            get {
                return ResourceManager.GetString("Workflow_PropertyFalseLabel", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyInitValues {
            get {
                return ResourceManager.GetString("Workflow_PropertyInitValues", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyNeedAcceptWithComment {
            get {
                return ResourceManager.GetString("Workflow_PropertyNeedAcceptWithComment", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyNeedAcceptWithoutComment {
            get {
                return ResourceManager.GetString("Workflow_PropertyNeedAcceptWithoutComment", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyNeedAllUsersToAccept {
            get {
                return ResourceManager.GetString("Workflow_PropertyNeedAllUsersToAccept", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyNeedAllUsersToAcceptAlt {
            get {
                return ResourceManager.GetString("Workflow_PropertyNeedAllUsersToAcceptAlt", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyNoteText {
            get {
                return ResourceManager.GetString("Workflow_PropertyNoteText", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyPermissionValue {
            get {
                return ResourceManager.GetString("Workflow_PropertyPermissionValue", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyReadOnlyValue {
            get {
                return ResourceManager.GetString("Workflow_PropertyReadOnlyValue", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyRefreshEntity {
            get {
                return ResourceManager.GetString("Workflow_PropertyRefreshEntity", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyRequired {
            get {
                return ResourceManager.GetString("Workflow_PropertyRequired", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyRightType {
            get {
                return ResourceManager.GetString("Workflow_PropertyRightType", resourceCulture);
            }
        }
        
        public static string Workflow_PropertySaveEntity {
            get {
                return ResourceManager.GetString("Workflow_PropertySaveEntity", resourceCulture);
            }
        }
        
        public static string Workflow_PropertySaveEntityIfNew {
            get {
                return ResourceManager.GetString("Workflow_PropertySaveEntityIfNew", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyScopeCalculationEntityExpression {
            get {
                return ResourceManager.GetString("Workflow_PropertyScopeCalculationEntityExpression", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyScopeCalculationEntityType {
            get {
                return ResourceManager.GetString("Workflow_PropertyScopeCalculationEntityType", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyScopeEntityExpression {
            get {
                return ResourceManager.GetString("Workflow_PropertyScopeEntityExpression", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyScopeEntityType {
            get {
                return ResourceManager.GetString("Workflow_PropertyScopeEntityType", resourceCulture);
            }
        }
        
        public static string Workflow_PropertySendEMail {
            get {
                return ResourceManager.GetString("Workflow_PropertySendEMail", resourceCulture);
            }
        }
        
        public static string Workflow_PropertySendFile {
            get {
                return ResourceManager.GetString("Workflow_PropertySendFile", resourceCulture);
            }
        }
        
        public static string Workflow_PropertySendFileName {
            get {
                return ResourceManager.GetString("Workflow_PropertySendFileName", resourceCulture);
            }
        }
        
        public static string Workflow_PropertySendHeader {
            get {
                return ResourceManager.GetString("Workflow_PropertySendHeader", resourceCulture);
            }
        }
        
        public static string Workflow_PropertySendText {
            get {
                return ResourceManager.GetString("Workflow_PropertySendText", resourceCulture);
            }
        }
        
        public static string Workflow_PropertySendUserContext {
            get {
                return ResourceManager.GetString("Workflow_PropertySendUserContext", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyServiceAddress {
            get {
                return ResourceManager.GetString("Workflow_PropertyServiceAddress", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyServiceMethodName {
            get {
                return ResourceManager.GetString("Workflow_PropertyServiceMethodName", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyServiceTypeName {
            get {
                return ResourceManager.GetString("Workflow_PropertyServiceTypeName", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyText {
            get {
                return ResourceManager.GetString("Workflow_PropertyText", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyTimeProperty {
            get {
                return ResourceManager.GetString("Workflow_PropertyTimeProperty", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyTrueLabel {
            get {
                return ResourceManager.GetString("Workflow_PropertyTrueLabel", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyUserContext {
            get {
                return ResourceManager.GetString("Workflow_PropertyUserContext", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyUserContextCommon {
            get {
                return ResourceManager.GetString("Workflow_PropertyUserContextCommon", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyUserContextPermissions {
            get {
                return ResourceManager.GetString("Workflow_PropertyUserContextPermissions", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyValidateUnconnectedNodes {
            get {
                return ResourceManager.GetString("Workflow_PropertyValidateUnconnectedNodes", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyVisibilityValue {
            get {
                return ResourceManager.GetString("Workflow_PropertyVisibilityValue", resourceCulture);
            }
        }
        
        public static string Workflow_PropertyWaitTypeProperty {
            get {
                return ResourceManager.GetString("Workflow_PropertyWaitTypeProperty", resourceCulture);
            }
        }
        
        public static string Workflow_SaveMenuItem {
            get {
                return ResourceManager.GetString("Workflow_SaveMenuItem", resourceCulture);
            }
        }
        
        public static string Workflow_TextAccept {
            get {
                return ResourceManager.GetString("Workflow_TextAccept", resourceCulture);
            }
        }
        
        public static string Workflow_TextAcceptWithNotes {
            get {
                return ResourceManager.GetString("Workflow_TextAcceptWithNotes", resourceCulture);
            }
        }
        
        public static string Workflow_TextDecline {
            get {
                return ResourceManager.GetString("Workflow_TextDecline", resourceCulture);
            }
        }
        
        public static string Workflow_TextReadButton {
            get {
                return ResourceManager.GetString("Workflow_TextReadButton", resourceCulture);
            }
        }
        
        public static string Workflow_TextReadComplete {
            get {
                return ResourceManager.GetString("Workflow_TextReadComplete", resourceCulture);
            }
        }
        
        public static string Workflow_TextReadNote {
            get {
                return ResourceManager.GetString("Workflow_TextReadNote", resourceCulture);
            }
        }
        
        public static string Workflow_Toolbox {
            get {
                return ResourceManager.GetString("Workflow_Toolbox", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxAdvancedMenuItem {
            get {
                return ResourceManager.GetString("Workflow_ToolboxAdvancedMenuItem", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxMenuItem {
            get {
                return ResourceManager.GetString("Workflow_ToolboxMenuItem", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxStandardExceptions {
            get {
                return ResourceManager.GetString("Workflow_ToolboxStandardExceptions", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxStandardFlowchart {
            get {
                return ResourceManager.GetString("Workflow_ToolboxStandardFlowchart", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxStandardFlowControl {
            get {
                return ResourceManager.GetString("Workflow_ToolboxStandardFlowControl", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxStandardStandard {
            get {
                return ResourceManager.GetString("Workflow_ToolboxStandardStandard", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxStandardStateMachine {
            get {
                return ResourceManager.GetString("Workflow_ToolboxStandardStateMachine", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorActions {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorActions", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorClient {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorClient", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorCollections {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorCollections", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorContainers {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorContainers", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorEvents {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorEvents", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorNotImplemented {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorNotImplemented", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorSecurity {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorSecurity", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorSpecialized {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorSpecialized", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorStates {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorStates", resourceCulture);
            }
        }
        
        public static string Workflow_ToolboxDalritorTemplates {
            get {
                return ResourceManager.GetString("Workflow_ToolboxDalritorTemplates", resourceCulture);
            }
        }
        
        public static string Workflow_WaitForDelay {
            get {
                return ResourceManager.GetString("Workflow_WaitForDelay", resourceCulture);
            }
        }
        
        public static string Workflow_WaitForExactTime {
            get {
                return ResourceManager.GetString("Workflow_WaitForExactTime", resourceCulture);
            }
        }
        
        public static string Workflow_WaitForPropertyValue {
            get {
                return ResourceManager.GetString("Workflow_WaitForPropertyValue", resourceCulture);
            }
        }
        
        public static string Workflow_WaitForUndefined {
            get {
                return ResourceManager.GetString("Workflow_WaitForUndefined", resourceCulture);
            }
        }
        
        public static string Workflow_WaitMessage {
            get {
                return ResourceManager.GetString("Workflow_WaitMessage", resourceCulture);
            }
        }
        
        public static string Workflow_WaitMessageDelay {
            get {
                return ResourceManager.GetString("Workflow_WaitMessageDelay", resourceCulture);
            }
        }
        
        public static string Workflow_WaitMessageProperty {
            get {
                return ResourceManager.GetString("Workflow_WaitMessageProperty", resourceCulture);
            }
        }
        
        public static string Workflow_WaitMessageTime {
            get {
                return ResourceManager.GetString("Workflow_WaitMessageTime", resourceCulture);
            }
        }
        
        public static string Workflow_XAML {
            get {
                return ResourceManager.GetString("Workflow_XAML", resourceCulture);
            }
        }
        
        public static string WorkMessageEmptyBody {
            get {
                return ResourceManager.GetString("WorkMessageEmptyBody", resourceCulture);
            }
        }
        
        public static string WorkMessageEmptyTarget {
            get {
                return ResourceManager.GetString("WorkMessageEmptyTarget", resourceCulture);
            }
        }
        
        public static string WorkMessageFailed {
            get {
                return ResourceManager.GetString("WorkMessageFailed", resourceCulture);
            }
        }
        
        public static string WorkPlanSync_ErrorMessage {
            get {
                return ResourceManager.GetString("WorkPlanSync_ErrorMessage", resourceCulture);
            }
        }
        
        public static string WorkPlanSync_Refreshing {
            get {
                return ResourceManager.GetString("WorkPlanSync_Refreshing", resourceCulture);
            }
        }
        
        public static string WorkStartMessage {
            get {
                return ResourceManager.GetString("WorkStartMessage", resourceCulture);
            }
        }
        
        public static string YearCaption {
            get {
                return ResourceManager.GetString("YearCaption", resourceCulture);
            }
        }
        
        public static string YearsDuration_DaysCountErrorMessage {
            get {
                return ResourceManager.GetString("YearsDuration_DaysCountErrorMessage", resourceCulture);
            }
        }
        
        public static string YearsDuration_MonthsCountErrorMessage {
            get {
                return ResourceManager.GetString("YearsDuration_MonthsCountErrorMessage", resourceCulture);
            }
        }
        
        public static string YearsDuration_ParseDbValue_BadDays {
            get {
                return ResourceManager.GetString("YearsDuration_ParseDbValue_BadDays", resourceCulture);
            }
        }
        
        public static string YearsDuration_ParseDbValue_BadMonths {
            get {
                return ResourceManager.GetString("YearsDuration_ParseDbValue_BadMonths", resourceCulture);
            }
        }
        
        public static string YearsDuration_ParseDbValue_BadYears {
            get {
                return ResourceManager.GetString("YearsDuration_ParseDbValue_BadYears", resourceCulture);
            }
        }
        
        public static string YearsDuration_ParseDbValue_MoreThan3Section {
            get {
                return ResourceManager.GetString("YearsDuration_ParseDbValue_MoreThan3Section", resourceCulture);
            }
        }
        
        public static string YearsDuration_YearsCountErrorMessage {
            get {
                return ResourceManager.GetString("YearsDuration_YearsCountErrorMessage", resourceCulture);
            }
        }
        
        public static string ZadaniePlanovoyNarabotkiEdit_Start {
            get {
                return ResourceManager.GetString("ZadaniePlanovoyNarabotkiEdit_Start", resourceCulture);
            }
        }
        
        public static string Sort_DirectionAscending {
            get {
                return ResourceManager.GetString("Sort_DirectionAscending", resourceCulture);
            }
        }
        
        public static string Sort_DirectionDescending {
            get {
                return ResourceManager.GetString("Sort_DirectionDescending", resourceCulture);
            }
        }
        
        public static string UsageDisplay {
            get {
                return ResourceManager.GetString("UsageDisplay", resourceCulture);
            }
        }
        
        public static string UsageReference {
            get {
                return ResourceManager.GetString("UsageReference", resourceCulture);
            }
        }
        
        public static string UsageArray {
            get {
                return ResourceManager.GetString("UsageArray", resourceCulture);
            }
        }
        
        public static string UsageExpression {
            get {
                return ResourceManager.GetString("UsageExpression", resourceCulture);
            }
        }
        
        public static string UsagePattern {
            get {
                return ResourceManager.GetString("UsagePattern", resourceCulture);
            }
        }
        
        public static string UsageFilter {
            get {
                return ResourceManager.GetString("UsageFilter", resourceCulture);
            }
        }
        
        public static string TimeSpan_Empty {
            get {
                return ResourceManager.GetString("TimeSpan_Empty", resourceCulture);
            }
        }
        
        public static string TimeSpan_Sec {
            get {
                return ResourceManager.GetString("TimeSpan_Sec", resourceCulture);
            }
        }
        
        public static string TimeSpan_Min {
            get {
                return ResourceManager.GetString("TimeSpan_Min", resourceCulture);
            }
        }
        
        public static string TimeSpan_Hour {
            get {
                return ResourceManager.GetString("TimeSpan_Hour", resourceCulture);
            }
        }
        
        public static string TimeSpan_Day {
            get {
                return ResourceManager.GetString("TimeSpan_Day", resourceCulture);
            }
        }
        
        public static string TimeSpan_MinSec {
            get {
                return ResourceManager.GetString("TimeSpan_MinSec", resourceCulture);
            }
        }
        
        public static string TimeSpan_HourMin {
            get {
                return ResourceManager.GetString("TimeSpan_HourMin", resourceCulture);
            }
        }
        
        public static string TimeSpan_HourMinSec {
            get {
                return ResourceManager.GetString("TimeSpan_HourMinSec", resourceCulture);
            }
        }
        
        public static string TimeSpan_DayHour {
            get {
                return ResourceManager.GetString("TimeSpan_DayHour", resourceCulture);
            }
        }
        
        public static string TimeSpan_DayHourMin {
            get {
                return ResourceManager.GetString("TimeSpan_DayHourMin", resourceCulture);
            }
        }
        
        public static string TimeSpan_DayHourMinSec {
            get {
                return ResourceManager.GetString("TimeSpan_DayHourMinSec", resourceCulture);
            }
        }
        
        public static string SimpleTypes {
            get {
                return ResourceManager.GetString("SimpleTypes", resourceCulture);
            }
        }
        
        public static string UnknownGroup {
            get {
                return ResourceManager.GetString("UnknownGroup", resourceCulture);
            }
        }
        
        public static string NewCatalogTree_Wpf {
            get {
                return ResourceManager.GetString("NewCatalogTree_Wpf", resourceCulture);
            }
        }
        
        public static string TreeControl_ProfileNotFound {
            get {
                return ResourceManager.GetString("TreeControl_ProfileNotFound", resourceCulture);
            }
        }
        
        public static string TreeControl_ProfileChangedWarning {
            get {
                return ResourceManager.GetString("TreeControl_ProfileChangedWarning", resourceCulture);
            }
        }
        
        public static string Validation_ContinueSaving {
            get {
                return ResourceManager.GetString("Validation_ContinueSaving", resourceCulture);
            }
        }
        
        public static string update_all_calculated {
            get {
                return ResourceManager.GetString("update_all_calculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to профиль пользователя.
        /// </summary>
        public static string UserProfile {
            get {
                return ResourceManager.GetString("UserProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to профили пользователей.
        /// </summary>
        public static string UserProfiles {
            get {
                return ResourceManager.GetString("UserProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ветвь профиля.
        /// </summary>
        public static string UserProfileBranch {
            get {
                return ResourceManager.GetString("UserProfileBranch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ветви профиля.
        /// </summary>
        public static string UserProfileBranches {
            get {
                return ResourceManager.GetString("UserProfileBranches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Нельзя отключить текущего пользователя.
        /// </summary>
        public static string SysUser_CurrentUserDisableErrorMessage {
            get {
                return ResourceManager.GetString("SysUser_CurrentUserDisableErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Список вкладок.
        /// </summary>
        public static string TabControl_TabManagerTabListButton {
            get {
                return ResourceManager.GetString("TabControl_TabManagerTabListButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Неверное значение: не удалось распознать интервал времени.
        /// </summary>
        public static string TimeSpanEditor_InvalidValue_CouldNotParse {
            get {
                return ResourceManager.GetString("TimeSpanEditor_InvalidValue_CouldNotParse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Автоматически скрывать.
        /// </summary>
        public static string UltraWinDock_AutoHide {
            get {
                return ResourceManager.GetString("UltraWinDock_AutoHide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Закрепляемое.
        /// </summary>
        public static string UltraWinDock_Dockable {
            get {
                return ResourceManager.GetString("UltraWinDock_Dockable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Плавающее.
        /// </summary>
        public static string UltraWinDock_Floating {
            get {
                return ResourceManager.GetString("UltraWinDock_Floating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Скрыть.
        /// </summary>
        public static string UltraWinDock_Hide {
            get {
                return ResourceManager.GetString("UltraWinDock_Hide", resourceCulture);
            }
        }
    }
}
