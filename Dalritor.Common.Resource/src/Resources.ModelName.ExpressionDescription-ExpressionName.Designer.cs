namespace Dalritor.Common.Resource.Properties {
    public partial class Resources {
        
        public static string ModelName_ExpressionDescription_FileAuthor {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_FileAuthor", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_FileCreatedAt {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_FileCreatedAt", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_FileExtension {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_FileExtension", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_FileMimeType {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_FileMimeType", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_FileName {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_FileName", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_FileSize {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_FileSize", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_Format {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Format", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_FromModel {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_FromModel", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_GenerateBarcode {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_GenerateBarcode", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_GetObjectLink {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_GetObjectLink", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_If {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_If", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ImageFromLibrary {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ImageFromLibrary", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_In {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_In", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_InList {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_InList", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_IsBrowsable {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_IsBrowsable", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_IsUserInRole {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_IsUserInRole", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_Less {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Less", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_LessOrEqual {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_LessOrEqual", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_Like {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Like", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListAll {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListAll", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListAny {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListAny", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListAverage {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListAverage", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListContains {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListContains", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListCount", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListCreateArray {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListCreateArray", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListCreateArrayByItems {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListCreateArrayByItems", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListFirst {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListFirst", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListFirstItem {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListFirstItem", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListItemPosition {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListItemPosition", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListLast {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListLast", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListLastItem {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListLastItem", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListMax {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListMax", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListMin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListMin", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListNext {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListNext", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListPrev {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListPrev", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListStart {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListStart", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListSum {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListSum", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListToDescription {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListToDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ListToString {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ListToString", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MathAbs {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MathAbs", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MathMax {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MathMax", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MathMin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MathMin", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MathMod {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MathMod", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MathPower {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MathPower", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MathRound {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MathRound", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MathSign {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MathSign", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_More {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_More", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MoreOrEqual {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MoreOrEqual", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MultyAdd {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MultyAdd", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MultyAnd {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MultyAnd", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MultyConcatString {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MultyConcatString", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MultyConcatText {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MultyConcatText", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MultyList {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MultyList", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MultyMul {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MultyMul", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_MultyOr {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_MultyOr", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_Not {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Not", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_NotEqual {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_NotEqual", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_NotNull {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_NotNull", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_Null {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Null", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_NullCoalescing {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_NullCoalescing", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ObjectType {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ObjectType", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_Pattern {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Pattern", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_PropertyType {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_PropertyType", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_StringConcatWithDelimeter {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_StringConcatWithDelimeter", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_StringLeftChars {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_StringLeftChars", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_StringLength {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_StringLength", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_StringRigthChars {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_StringRigthChars", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_StringSubstringIndex {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_StringSubstringIndex", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_StringToCamel {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_StringToCamel", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_StringToLower {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_StringToLower", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_StringToUpper {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_StringToUpper", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_Sub {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Sub", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_Switch {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Switch", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_SwitchSearch {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_SwitchSearch", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_TimeSpanDays {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_TimeSpanDays", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_TimeSpanHours {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_TimeSpanHours", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_TimeSpanMinutes {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_TimeSpanMinutes", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_TimeSpanSeconds {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_TimeSpanSeconds", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ToString {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ToString", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ValidateContainer {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ValidateContainer", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionDescription_ValueFromChild {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ValueFromChild", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionEditor {
            get {
                return ResourceManager.GetString("ModelName_ExpressionEditor", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionEditorMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_ExpressionEditorMetaProperty", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionEditorMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ExpressionEditorMetaPropertyDescription", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionError_TypeArguments {
            get {
                return ResourceManager.GetString("ModelName_ExpressionError_TypeArguments", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggAnd {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggAnd", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggAverage {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggAverage", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggCount", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggCreateArray {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggCreateArray", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggFirst {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggFirst", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggFirstSibling {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggFirstSibling", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggIntersectRanges {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggIntersectRanges", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggLast {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggLast", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggLastSibling {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggLastSibling", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggMax {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggMax", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggMin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggMin", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggNextSibling {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggNextSibling", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggOr {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggOr", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggPrevSibling {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggPrevSibling", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_AggSum {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_AggSum", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ApproxExp {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ApproxExp", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ApproxLin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ApproxLin", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ApproxLog {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ApproxLog", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayAverage {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayAverage", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayContains {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayContains", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayCount", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayCreateByCondition {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayCreateByCondition", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayExtract {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayExtract", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayExtractItemsByCondition {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayExtractItemsByCondition", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayFirst {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayFirst", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayIntersectExtract {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayIntersectExtract", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayIntersectNotEmpty {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayIntersectNotEmpty", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayIntersectSize {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayIntersectSize", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayItemSatisfy {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayItemSatisfy", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayMax {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayMax", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArrayMin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArrayMin", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ArraySum {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ArraySum", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_Between {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Between", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_Catalog {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Catalog", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_Common {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Common", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_Container {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Container", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_Contains {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Contains", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ContainsIC {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ContainsIC", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_CurrentEntityContainsString {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_CurrentEntityContainsString", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_CurrentUser {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_CurrentUser", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateAddDays {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateAddDays", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateAddDuration {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateAddDuration", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateAddMonths {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateAddMonths", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateAddQuarters {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateAddQuarters", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateAddTimeInterval {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateAddTimeInterval", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateAddWorkDays {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateAddWorkDays", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateAddYears {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateAddYears", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateDate {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateDate", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateDay {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateDay", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateDayCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateDayCount", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateDayCountSpan {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateDayCountSpan", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateFirstDateOfMonth {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateFirstDateOfMonth", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateFirstDateOfQuarter {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateFirstDateOfQuarter", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateFirstDateOfYear {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateFirstDateOfYear", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateHourCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateHourCount", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateLastDateOfMonth {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateLastDateOfMonth", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateLastDateOfQuarter {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateLastDateOfQuarter", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateLastDateOfYear {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateLastDateOfYear", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateMonth {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateMonth", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateMonthCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateMonthCount", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateMonthCountFuncDesc {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateMonthCountFuncDesc", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateNow {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateNow", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateNowDate {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateNowDate", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateTimeAddYearsDuration {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateTimeAddYearsDuration", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateTimeDif {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateTimeDif", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateWorkDayCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateWorkDayCount", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateWorkDayCountSpan {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateWorkDayCountSpan", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateYear {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateYear", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateYearsCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateYearsCount", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DateYearsCountSpan {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DateYearsCountSpan", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DefaultValue {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DefaultValue", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_Div {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Div", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_DurationToSeconds {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_DurationToSeconds", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_Equal {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Equal", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_FileAuthor {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_FileAuthor", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_FileCreatedAt {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_FileCreatedAt", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_FileExtension {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_FileExtension", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_FileMimeType {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_FileMimeType", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_FileName {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_FileName", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_FileSize {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_FileSize", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_Format {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Format", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_FromModel {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_FromModel", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_GenerateBarcode {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_GenerateBarcode", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_GetObjectLink {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_GetObjectLink", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_If {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_If", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_ImageFromLibrary {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ImageFromLibrary", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_In {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_In", resourceCulture);
            }
        }
        
        public static string ModelName_ExpressionName_InList {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_InList", resourceCulture);
            }
        }
    }
}
