namespace Dalritor.Common.Resource.Properties {
    public partial class Resources {
        
        public static string Expressions_Date {
            get {
                return ResourceManager.GetString("Expressions_Date", resourceCulture);
            }
        }
        
        public static string Expressions_DateDifference {
            get {
                return ResourceManager.GetString("Expressions_DateDifference", resourceCulture);
            }
        }
        
        public static string Expressions_Day {
            get {
                return ResourceManager.GetString("Expressions_Day", resourceCulture);
            }
        }
        
        public static string Expressions_DayCount {
            get {
                return ResourceManager.GetString("Expressions_DayCount", resourceCulture);
            }
        }
        
        public static string Expressions_DayCountSpan {
            get {
                return ResourceManager.GetString("Expressions_DayCountSpan", resourceCulture);
            }
        }
        
        public static string Expressions_DefaultValue {
            get {
                return ResourceManager.GetString("Expressions_DefaultValue", resourceCulture);
            }
        }
        
        public static string Expressions_Dest {
            get {
                return ResourceManager.GetString("Expressions_Dest", resourceCulture);
            }
        }
        
        public static string Expressions_DurationToSeconds {
            get {
                return ResourceManager.GetString("Expressions_DurationToSeconds", resourceCulture);
            }
        }
        
        public static string Expressions_EditorForm {
            get {
                return ResourceManager.GetString("Expressions_EditorForm", resourceCulture);
            }
        }
        
        public static string Expressions_False {
            get {
                return ResourceManager.GetString("Expressions_False", resourceCulture);
            }
        }
        
        public static string Expressions_FileAuthor {
            get {
                return ResourceManager.GetString("Expressions_FileAuthor", resourceCulture);
            }
        }
        
        public static string Expressions_FileCreatedAt {
            get {
                return ResourceManager.GetString("Expressions_FileCreatedAt", resourceCulture);
            }
        }
        
        public static string Expressions_FileExtension {
            get {
                return ResourceManager.GetString("Expressions_FileExtension", resourceCulture);
            }
        }
        
        public static string Expressions_FileInfo {
            get {
                return ResourceManager.GetString("Expressions_FileInfo", resourceCulture);
            }
        }
        
        public static string Expressions_FileMimeType {
            get {
                return ResourceManager.GetString("Expressions_FileMimeType", resourceCulture);
            }
        }
        
        public static string Expressions_FileName {
            get {
                return ResourceManager.GetString("Expressions_FileName", resourceCulture);
            }
        }
        
        public static string Expressions_FileSize {
            get {
                return ResourceManager.GetString("Expressions_FileSize", resourceCulture);
            }
        }
        
        public static string Expressions_First {
            get {
                return ResourceManager.GetString("Expressions_First", resourceCulture);
            }
        }
        
        public static string Expressions_FirstDateOfMonth {
            get {
                return ResourceManager.GetString("Expressions_FirstDateOfMonth", resourceCulture);
            }
        }
        
        public static string Expressions_FirstDateOfQuarter {
            get {
                return ResourceManager.GetString("Expressions_FirstDateOfQuarter", resourceCulture);
            }
        }
        
        public static string Expressions_FirstDateOfYear {
            get {
                return ResourceManager.GetString("Expressions_FirstDateOfYear", resourceCulture);
            }
        }
        
        public static string Expressions_FirstSibling {
            get {
                return ResourceManager.GetString("Expressions_FirstSibling", resourceCulture);
            }
        }
        
        public static string Expressions_Format {
            get {
                return ResourceManager.GetString("Expressions_Format", resourceCulture);
            }
        }
        
        public static string Expressions_FromModel {
            get {
                return ResourceManager.GetString("Expressions_FromModel", resourceCulture);
            }
        }
        
        public static string Expressions_GetObjectLink {
            get {
                return ResourceManager.GetString("Expressions_GetObjectLink", resourceCulture);
            }
        }
        
        public static string Expressions_GetObjectType {
            get {
                return ResourceManager.GetString("Expressions_GetObjectType", resourceCulture);
            }
        }
        
        public static string Expressions_GetPropertyType {
            get {
                return ResourceManager.GetString("Expressions_GetPropertyType", resourceCulture);
            }
        }
        
        public static string Expressions_HourCount {
            get {
                return ResourceManager.GetString("Expressions_HourCount", resourceCulture);
            }
        }
        
        public static string Expressions_IfThenElse {
            get {
                return ResourceManager.GetString("Expressions_IfThenElse", resourceCulture);
            }
        }
        
        public static string Expressions_Image {
            get {
                return ResourceManager.GetString("Expressions_Image", resourceCulture);
            }
        }
        
        public static string Expressions_ImageFromLibrary {
            get {
                return ResourceManager.GetString("Expressions_ImageFromLibrary", resourceCulture);
            }
        }
        
        public static string Expressions_In {
            get {
                return ResourceManager.GetString("Expressions_In", resourceCulture);
            }
        }
        
        public static string Expressions_InList {
            get {
                return ResourceManager.GetString("Expressions_InList", resourceCulture);
            }
        }
        
        public static string Expressions_IntersectRanges {
            get {
                return ResourceManager.GetString("Expressions_IntersectRanges", resourceCulture);
            }
        }
        
        public static string Expressions_IsBrowsable {
            get {
                return ResourceManager.GetString("Expressions_IsBrowsable", resourceCulture);
            }
        }
        
        public static string Expressions_IsUserInRole {
            get {
                return ResourceManager.GetString("Expressions_IsUserInRole", resourceCulture);
            }
        }
        
        public static string Expressions_Last {
            get {
                return ResourceManager.GetString("Expressions_Last", resourceCulture);
            }
        }
        
        public static string Expressions_LastDateOfMonth {
            get {
                return ResourceManager.GetString("Expressions_LastDateOfMonth", resourceCulture);
            }
        }
        
        public static string Expressions_LastDateOfQuarter {
            get {
                return ResourceManager.GetString("Expressions_LastDateOfQuarter", resourceCulture);
            }
        }
        
        public static string Expressions_LastDateOfYear {
            get {
                return ResourceManager.GetString("Expressions_LastDateOfYear", resourceCulture);
            }
        }
        
        public static string Expressions_LastSibling {
            get {
                return ResourceManager.GetString("Expressions_LastSibling", resourceCulture);
            }
        }
        
        public static string Expressions_Like {
            get {
                return ResourceManager.GetString("Expressions_Like", resourceCulture);
            }
        }
        
        public static string Expressions_LinkChild {
            get {
                return ResourceManager.GetString("Expressions_LinkChild", resourceCulture);
            }
        }
        
        public static string Expressions_LinkParent {
            get {
                return ResourceManager.GetString("Expressions_LinkParent", resourceCulture);
            }
        }
        
        public static string Expressions_LinkThis {
            get {
                return ResourceManager.GetString("Expressions_LinkThis", resourceCulture);
            }
        }
        
        public static string Expressions_List {
            get {
                return ResourceManager.GetString("Expressions_List", resourceCulture);
            }
        }
        
        public static string Expressions_ListCreateArray {
            get {
                return ResourceManager.GetString("Expressions_ListCreateArray", resourceCulture);
            }
        }
        
        public static string Expressions_ListCreateArrayFromList {
            get {
                return ResourceManager.GetString("Expressions_ListCreateArrayFromList", resourceCulture);
            }
        }
        
        public static string Expressions_ListFirst {
            get {
                return ResourceManager.GetString("Expressions_ListFirst", resourceCulture);
            }
        }
        
        public static string Expressions_ListFirstItem {
            get {
                return ResourceManager.GetString("Expressions_ListFirstItem", resourceCulture);
            }
        }
        
        public static string Expressions_ListItemPosition {
            get {
                return ResourceManager.GetString("Expressions_ListItemPosition", resourceCulture);
            }
        }
        
        public static string Expressions_ListLast {
            get {
                return ResourceManager.GetString("Expressions_ListLast", resourceCulture);
            }
        }
        
        public static string Expressions_ListLastItem {
            get {
                return ResourceManager.GetString("Expressions_ListLastItem", resourceCulture);
            }
        }
        
        public static string Expressions_ListMax {
            get {
                return ResourceManager.GetString("Expressions_ListMax", resourceCulture);
            }
        }
        
        public static string Expressions_ListMin {
            get {
                return ResourceManager.GetString("Expressions_ListMin", resourceCulture);
            }
        }
        
        public static string Expressions_ListNext {
            get {
                return ResourceManager.GetString("Expressions_ListNext", resourceCulture);
            }
        }
        
        public static string Expressions_ListPrev {
            get {
                return ResourceManager.GetString("Expressions_ListPrev", resourceCulture);
            }
        }
        
        public static string Expressions_ListStart {
            get {
                return ResourceManager.GetString("Expressions_ListStart", resourceCulture);
            }
        }
        
        public static string Expressions_ListToDescription {
            get {
                return ResourceManager.GetString("Expressions_ListToDescription", resourceCulture);
            }
        }
        
        public static string Expressions_ListToString {
            get {
                return ResourceManager.GetString("Expressions_ListToString", resourceCulture);
            }
        }
        
        public static string Expressions_Max {
            get {
                return ResourceManager.GetString("Expressions_Max", resourceCulture);
            }
        }
        
        public static string Expressions_Min {
            get {
                return ResourceManager.GetString("Expressions_Min", resourceCulture);
            }
        }
        
        public static string Expressions_Mod {
            get {
                return ResourceManager.GetString("Expressions_Mod", resourceCulture);
            }
        }
        
        public static string Expressions_Month {
            get {
                return ResourceManager.GetString("Expressions_Month", resourceCulture);
            }
        }
        
        public static string Expressions_MultyAnd {
            get {
                return ResourceManager.GetString("Expressions_MultyAnd", resourceCulture);
            }
        }
        
        public static string Expressions_MultyOr {
            get {
                return ResourceManager.GetString("Expressions_MultyOr", resourceCulture);
            }
        }
        
        public static string Expressions_Next {
            get {
                return ResourceManager.GetString("Expressions_Next", resourceCulture);
            }
        }
        
        public static string Expressions_Not {
            get {
                return ResourceManager.GetString("Expressions_Not", resourceCulture);
            }
        }
        
        public static string Expressions_NotNull {
            get {
                return ResourceManager.GetString("Expressions_NotNull", resourceCulture);
            }
        }
        
        public static string Expressions_Null {
            get {
                return ResourceManager.GetString("Expressions_Null", resourceCulture);
            }
        }
        
        public static string Expressions_NullCoalescing {
            get {
                return ResourceManager.GetString("Expressions_NullCoalescing", resourceCulture);
            }
        }
        
        public static string Expressions_OktmoIncludes {
            get {
                return ResourceManager.GetString("Expressions_OktmoIncludes", resourceCulture);
            }
        }
        
        public static string Expressions_Or {
            get {
                return ResourceManager.GetString("Expressions_Or", resourceCulture);
            }
        }
        
        public static string Expressions_Parameter {
            get {
                return ResourceManager.GetString("Expressions_Parameter", resourceCulture);
            }
        }
        
        public static string Expressions_ParameterOfType {
            get {
                return ResourceManager.GetString("Expressions_ParameterOfType", resourceCulture);
            }
        }
        
        public static string Expressions_ParentOfType {
            get {
                return ResourceManager.GetString("Expressions_ParentOfType", resourceCulture);
            }
        }
        
        public static string Expressions_Pattern {
            get {
                return ResourceManager.GetString("Expressions_Pattern", resourceCulture);
            }
        }
        
        public static string Expressions_Power {
            get {
                return ResourceManager.GetString("Expressions_Power", resourceCulture);
            }
        }
        
        public static string Expressions_Presentation {
            get {
                return ResourceManager.GetString("Expressions_Presentation", resourceCulture);
            }
        }
        
        public static string Expressions_Prev {
            get {
                return ResourceManager.GetString("Expressions_Prev", resourceCulture);
            }
        }
        
        public static string Expressions_Round {
            get {
                return ResourceManager.GetString("Expressions_Round", resourceCulture);
            }
        }
        
        public static string Expressions_ScheduleNearestDate {
            get {
                return ResourceManager.GetString("Expressions_ScheduleNearestDate", resourceCulture);
            }
        }
        
        public static string Expressions_Sign {
            get {
                return ResourceManager.GetString("Expressions_Sign", resourceCulture);
            }
        }
        
        public static string Expressions_Source {
            get {
                return ResourceManager.GetString("Expressions_Source", resourceCulture);
            }
        }
        
        public static string Expressions_StringLeftChars {
            get {
                return ResourceManager.GetString("Expressions_StringLeftChars", resourceCulture);
            }
        }
        
        public static string Expressions_StringLength {
            get {
                return ResourceManager.GetString("Expressions_StringLength", resourceCulture);
            }
        }
        
        public static string Expressions_StringRightChars {
            get {
                return ResourceManager.GetString("Expressions_StringRightChars", resourceCulture);
            }
        }
        
        public static string Expressions_StringSubstringIndex {
            get {
                return ResourceManager.GetString("Expressions_StringSubstringIndex", resourceCulture);
            }
        }
        
        public static string Expressions_StringToCamel {
            get {
                return ResourceManager.GetString("Expressions_StringToCamel", resourceCulture);
            }
        }
        
        public static string Expressions_StringToLower {
            get {
                return ResourceManager.GetString("Expressions_StringToLower", resourceCulture);
            }
        }
        
        public static string Expressions_StringToUpper {
            get {
                return ResourceManager.GetString("Expressions_StringToUpper", resourceCulture);
            }
        }
        
        public static string Expressions_SubCatalog {
            get {
                return ResourceManager.GetString("Expressions_SubCatalog", resourceCulture);
            }
        }
        
        public static string Expressions_Sum {
            get {
                return ResourceManager.GetString("Expressions_Sum", resourceCulture);
            }
        }
        
        public static string Expressions_Switch {
            get {
                return ResourceManager.GetString("Expressions_Switch", resourceCulture);
            }
        }
        
        public static string Expressions_SwitchSearch {
            get {
                return ResourceManager.GetString("Expressions_SwitchSearch", resourceCulture);
            }
        }
        
        public static string Expressions_TimeSpanDays {
            get {
                return ResourceManager.GetString("Expressions_TimeSpanDays", resourceCulture);
            }
        }
        
        public static string Expressions_TimeSpanHours {
            get {
                return ResourceManager.GetString("Expressions_TimeSpanHours", resourceCulture);
            }
        }
        
        public static string Expressions_TimeSpanMinutes {
            get {
                return ResourceManager.GetString("Expressions_TimeSpanMinutes", resourceCulture);
            }
        }
        
        public static string Expressions_TimeSpanMonths {
            get {
                return ResourceManager.GetString("Expressions_TimeSpanMonths", resourceCulture);
            }
        }
        
        public static string Expressions_TimeSpanSeconds {
            get {
                return ResourceManager.GetString("Expressions_TimeSpanSeconds", resourceCulture);
            }
        }
        
        public static string Expressions_TimeSpanYears {
            get {
                return ResourceManager.GetString("Expressions_TimeSpanYears", resourceCulture);
            }
        }
        
        public static string Expressions_TimeSpanYearsSpan {
            get {
                return ResourceManager.GetString("Expressions_TimeSpanYearsSpan", resourceCulture);
            }
        }
        
        public static string Expressions_ToString {
            get {
                return ResourceManager.GetString("Expressions_ToString", resourceCulture);
            }
        }
        
        public static string Expressions_TrimRight {
            get {
                return ResourceManager.GetString("Expressions_TrimRight", resourceCulture);
            }
        }
        
        public static string Expressions_True {
            get {
                return ResourceManager.GetString("Expressions_True", resourceCulture);
            }
        }
        
        public static string Expressions_ValidateContainer {
            get {
                return ResourceManager.GetString("Expressions_ValidateContainer", resourceCulture);
            }
        }
        
        public static string Expressions_ValueFromChild {
            get {
                return ResourceManager.GetString("Expressions_ValueFromChild", resourceCulture);
            }
        }
        
        public static string Expressions_WorkDayCount {
            get {
                return ResourceManager.GetString("Expressions_WorkDayCount", resourceCulture);
            }
        }
        
        public static string Expressions_WorkDayCountSpan {
            get {
                return ResourceManager.GetString("Expressions_WorkDayCountSpan", resourceCulture);
            }
        }
        
        public static string Expressions_Year {
            get {
                return ResourceManager.GetString("Expressions_Year", resourceCulture);
            }
        }
        
        public static string ExpressionType_AggregateProperty {
            get {
                return ResourceManager.GetString("ExpressionType_AggregateProperty", resourceCulture);
            }
        }
        
        public static string ExpressionType_AggregateType {
            get {
                return ResourceManager.GetString("ExpressionType_AggregateType", resourceCulture);
            }
        }
        
        public static string ExpressionType_Any {
            get {
                return ResourceManager.GetString("ExpressionType_Any", resourceCulture);
            }
        }
        
        public static string ExpressionType_ArrayType {
            get {
                return ResourceManager.GetString("ExpressionType_ArrayType", resourceCulture);
            }
        }
        
        public static string ExpressionType_List {
            get {
                return ResourceManager.GetString("ExpressionType_List", resourceCulture);
            }
        }
        
        public static string ExtDictionaries {
            get {
                return ResourceManager.GetString("ExtDictionaries", resourceCulture);
            }
        }
        
        public static string ExtendedAction_AddAttachement {
            get {
                return ResourceManager.GetString("ExtendedAction_AddAttachement", resourceCulture);
            }
        }
        
        public static string ExtendedAction_CreateCopyCommandText {
            get {
                return ResourceManager.GetString("ExtendedAction_CreateCopyCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedAction_EditAttachement {
            get {
                return ResourceManager.GetString("ExtendedAction_EditAttachement", resourceCulture);
            }
        }
        
        public static string ExtendedAction_EditCustomForm {
            get {
                return ResourceManager.GetString("ExtendedAction_EditCustomForm", resourceCulture);
            }
        }
        
        public static string ExtendedAction_SaveAll {
            get {
                return ResourceManager.GetString("ExtendedAction_SaveAll", resourceCulture);
            }
        }
        
        public static string ExtendedAction_UndoAll {
            get {
                return ResourceManager.GetString("ExtendedAction_UndoAll", resourceCulture);
            }
        }
        
        public static string ExtendedAction_UseCustomForm {
            get {
                return ResourceManager.GetString("ExtendedAction_UseCustomForm", resourceCulture);
            }
        }
        
        public static string ExtendedActions_AcceptChanges {
            get {
                return ResourceManager.GetString("ExtendedActions_AcceptChanges", resourceCulture);
            }
        }
        
        public static string ExtendedActions_Activate {
            get {
                return ResourceManager.GetString("ExtendedActions_Activate", resourceCulture);
            }
        }
        
        public static string ExtendedActions_AddExpressionProperty {
            get {
                return ResourceManager.GetString("ExtendedActions_AddExpressionProperty", resourceCulture);
            }
        }
        
        public static string ExtendedActions_AddFromStandard {
            get {
                return ResourceManager.GetString("ExtendedActions_AddFromStandard", resourceCulture);
            }
        }
        
        public static string ExtendedActions_AddItemGpaStructureCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_AddItemGpaStructureCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_AikiInstall {
            get {
                return ResourceManager.GetString("ExtendedActions_AikiInstall", resourceCulture);
            }
        }
        
        public static string ExtendedActions_AikiUninstall {
            get {
                return ResourceManager.GetString("ExtendedActions_AikiUninstall", resourceCulture);
            }
        }
        
        public static string ExtendedActions_AutoCreateEvents {
            get {
                return ResourceManager.GetString("ExtendedActions_AutoCreateEvents", resourceCulture);
            }
        }
        
        public static string ExtendedActions_BlockForRead {
            get {
                return ResourceManager.GetString("ExtendedActions_BlockForRead", resourceCulture);
            }
        }
        
        public static string ExtendedActions_BlockForWrite {
            get {
                return ResourceManager.GetString("ExtendedActions_BlockForWrite", resourceCulture);
            }
        }
        
        public static string ExtendedActions_Clear {
            get {
                return ResourceManager.GetString("ExtendedActions_Clear", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CollapseAllCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_CollapseAllCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CollapseExpandAllGroupName {
            get {
                return ResourceManager.GetString("ExtendedActions_CollapseExpandAllGroupName", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ColorCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_ColorCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CompareProcessStaffing {
            get {
                return ResourceManager.GetString("ExtendedActions_CompareProcessStaffing", resourceCulture);
            }
        }
        
        public static string ExtendedActions_Connect {
            get {
                return ResourceManager.GetString("ExtendedActions_Connect", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CopyDisplayValueCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_CopyDisplayValueCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CopyFromStandardProcess {
            get {
                return ResourceManager.GetString("ExtendedActions_CopyFromStandardProcess", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CopyFromUnitStandardProcess {
            get {
                return ResourceManager.GetString("ExtendedActions_CopyFromUnitStandardProcess", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CopyReferenceCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_CopyReferenceCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CopyToRealProcess {
            get {
                return ResourceManager.GetString("ExtendedActions_CopyToRealProcess", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CreateAdditionalRealWork {
            get {
                return ResourceManager.GetString("ExtendedActions_CreateAdditionalRealWork", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CreateDocumentByPattern {
            get {
                return ResourceManager.GetString("ExtendedActions_CreateDocumentByPattern", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CreateDocumentCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_CreateDocumentCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CreateDrawDocuments {
            get {
                return ResourceManager.GetString("ExtendedActions_CreateDrawDocuments", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CreateRealProcess {
            get {
                return ResourceManager.GetString("ExtendedActions_CreateRealProcess", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CreateRealProcessOnGPA {
            get {
                return ResourceManager.GetString("ExtendedActions_CreateRealProcessOnGPA", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CreateRealWork {
            get {
                return ResourceManager.GetString("ExtendedActions_CreateRealWork", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CreateRepairList {
            get {
                return ResourceManager.GetString("ExtendedActions_CreateRepairList", resourceCulture);
            }
        }
        
        public static string ExtendedActions_CreateSpecialRealWork {
            get {
                return ResourceManager.GetString("ExtendedActions_CreateSpecialRealWork", resourceCulture);
            }
        }
        
        public static string ExtendedActions_DefaultSort {
            get {
                return ResourceManager.GetString("ExtendedActions_DefaultSort", resourceCulture);
            }
        }
        
        public static string ExtendedActions_DefineGpaStructureCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_DefineGpaStructureCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_DeselectAllCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_DeselectAllCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_Documents {
            get {
                return ResourceManager.GetString("ExtendedActions_Documents", resourceCulture);
            }
        }
        
        public static string ExtendedActions_Download {
            get {
                return ResourceManager.GetString("ExtendedActions_Download", resourceCulture);
            }
        }
        
        public static string ExtendedActions_EditFilter {
            get {
                return ResourceManager.GetString("ExtendedActions_EditFilter", resourceCulture);
            }
        }
        
        public static string ExtendedActions_EditLayoutCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_EditLayoutCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_EndEditing {
            get {
                return ResourceManager.GetString("ExtendedActions_EndEditing", resourceCulture);
            }
        }
        
        public static string ExtendedActions_EnterEditMode {
            get {
                return ResourceManager.GetString("ExtendedActions_EnterEditMode", resourceCulture);
            }
        }
        
        public static string ExtendedActions_EntitySearchControlTitle {
            get {
                return ResourceManager.GetString("ExtendedActions_EntitySearchControlTitle", resourceCulture);
            }
        }
        
        public static string ExtendedActions_EntityTypeSearch {
            get {
                return ResourceManager.GetString("ExtendedActions_EntityTypeSearch", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ExitEditMode {
            get {
                return ResourceManager.GetString("ExtendedActions_ExitEditMode", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ExpandedAllCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_ExpandedAllCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ExportCOCReport {
            get {
                return ResourceManager.GetString("ExtendedActions_ExportCOCReport", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ExportExcel {
            get {
                return ResourceManager.GetString("ExtendedActions_ExportExcel", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ExportModelDescriptionToHtml {
            get {
                return ResourceManager.GetString("ExtendedActions_ExportModelDescriptionToHtml", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ExportModelDescriptionToSystem {
            get {
                return ResourceManager.GetString("ExtendedActions_ExportModelDescriptionToSystem", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ExportModelDescriptionToXml {
            get {
                return ResourceManager.GetString("ExtendedActions_ExportModelDescriptionToXml", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ExportPlainText {
            get {
                return ResourceManager.GetString("ExtendedActions_ExportPlainText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ExtendedRepairReportCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_ExtendedRepairReportCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_FindInTree {
            get {
                return ResourceManager.GetString("ExtendedActions_FindInTree", resourceCulture);
            }
        }
        
        public static string ExtendedActions_Forward {
            get {
                return ResourceManager.GetString("ExtendedActions_Forward", resourceCulture);
            }
        }
        
        public static string ExtendedActions_GenerateRepairListReport {
            get {
                return ResourceManager.GetString("ExtendedActions_GenerateRepairListReport", resourceCulture);
            }
        }
        
        public static string ExtendedActions_GetProcessDocumentation {
            get {
                return ResourceManager.GetString("ExtendedActions_GetProcessDocumentation", resourceCulture);
            }
        }
        
        public static string ExtendedActions_GPACommands {
            get {
                return ResourceManager.GetString("ExtendedActions_GPACommands", resourceCulture);
            }
        }
        
        public static string ExtendedActions_GPAEquipmentReport {
            get {
                return ResourceManager.GetString("ExtendedActions_GPAEquipmentReport", resourceCulture);
            }
        }
        
        public static string ExtendedActions_HideCatalog {
            get {
                return ResourceManager.GetString("ExtendedActions_HideCatalog", resourceCulture);
            }
        }
        
        public static string ExtendedActions_HideDescription {
            get {
                return ResourceManager.GetString("ExtendedActions_HideDescription", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ImportExcel {
            get {
                return ResourceManager.GetString("ExtendedActions_ImportExcel", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ImportPlainText {
            get {
                return ResourceManager.GetString("ExtendedActions_ImportPlainText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_Inactivate {
            get {
                return ResourceManager.GetString("ExtendedActions_Inactivate", resourceCulture);
            }
        }
        
        public static string ExtendedActions_Load {
            get {
                return ResourceManager.GetString("ExtendedActions_Load", resourceCulture);
            }
        }
        
        public static string ExtendedActions_LoadFromDocument {
            get {
                return ResourceManager.GetString("ExtendedActions_LoadFromDocument", resourceCulture);
            }
        }
        
        public static string ExtendedActions_MarkAsUnread {
            get {
                return ResourceManager.GetString("ExtendedActions_MarkAsUnread", resourceCulture);
            }
        }
        
        public static string ExtendedActions_MoveDown {
            get {
                return ResourceManager.GetString("ExtendedActions_MoveDown", resourceCulture);
            }
        }
        
        public static string ExtendedActions_MoveUp {
            get {
                return ResourceManager.GetString("ExtendedActions_MoveUp", resourceCulture);
            }
        }
        
        public static string ExtendedActions_NetRepairReportCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_NetRepairReportCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_NomenclativeReport {
            get {
                return ResourceManager.GetString("ExtendedActions_NomenclativeReport", resourceCulture);
            }
        }
        
        public static string ExtendedActions_OpenDocument {
            get {
                return ResourceManager.GetString("ExtendedActions_OpenDocument", resourceCulture);
            }
        }
        
        public static string ExtendedActions_PlanReportCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_PlanReportCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_PrintBarcodes {
            get {
                return ResourceManager.GetString("ExtendedActions_PrintBarcodes", resourceCulture);
            }
        }
        
        public static string ExtendedActions_PrintDocument {
            get {
                return ResourceManager.GetString("ExtendedActions_PrintDocument", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ProcessReports {
            get {
                return ResourceManager.GetString("ExtendedActions_ProcessReports", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ProphylacticEventsCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_ProphylacticEventsCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_Refresh {
            get {
                return ResourceManager.GetString("ExtendedActions_Refresh", resourceCulture);
            }
        }
        
        public static string ExtendedActions_RefreshRealProcess {
            get {
                return ResourceManager.GetString("ExtendedActions_RefreshRealProcess", resourceCulture);
            }
        }
        
        public static string ExtendedActions_RefreshSparepartsListForIncomingControl {
            get {
                return ResourceManager.GetString("ExtendedActions_RefreshSparepartsListForIncomingControl", resourceCulture);
            }
        }
        
        public static string ExtendedActions_RejectChanges {
            get {
                return ResourceManager.GetString("ExtendedActions_RejectChanges", resourceCulture);
            }
        }
        
        public static string ExtendedActions_RepairReportCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_RepairReportCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_RepairReportControlCommandText {
            get {
                return ResourceManager.GetString("ExtendedActions_RepairReportControlCommandText", resourceCulture);
            }
        }
        
        public static string ExtendedActions_ResourceAdmin {
            get {
                return ResourceManager.GetString("ExtendedActions_ResourceAdmin", resourceCulture);
            }
        }
        
        public static string ExtendedActions_SaveModifiedEntities {
            get {
                return ResourceManager.GetString("ExtendedActions_SaveModifiedEntities", resourceCulture);
            }
        }
        
        public static string ExtendedActions_SaveRealProcessVersion {
            get {
                return ResourceManager.GetString("ExtendedActions_SaveRealProcessVersion", resourceCulture);
            }
        }
    }
}
