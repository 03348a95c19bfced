namespace Dalritor.Common.Resource.Properties {
    using System.Resources;
    
    public partial class Resources {

        public static string ModelName_ExpressionArg_DateAddDays_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddDays_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddDays_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddDays_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddDuration_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddDuration_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddDuration_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddDuration_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddMonths_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddMonths_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddMonths_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddMonths_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddQuarters_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddQuarters_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddQuarters_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddQuarters_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddTimeInterval_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddTimeInterval_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddTimeInterval_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddTimeInterval_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddWorkDays_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddWorkDays_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddWorkDays_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddWorkDays_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddYears_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddYears_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateAddYears_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateAddYears_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateBaseDateOfInterval_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateBaseDateOfInterval_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateDate_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateDate_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateDay_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateDay_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateDayCount_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateDayCount_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateDayCount_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateDayCount_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateHourCount_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateHourCount_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateHourCount_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateHourCount_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateMonth_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateMonth_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateTimeAddYearsDuration_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateTimeAddYearsDuration_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateTimeAddYearsDuration_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateTimeAddYearsDuration_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateTimeDif_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateTimeDif_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateTimeDif_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateTimeDif_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateWorkDayCount_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateWorkDayCount_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateWorkDayCount_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateWorkDayCount_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateYear_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateYear_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateYearsCount_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateYearsCount_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DateYearsCount_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DateYearsCount_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DefaultValue_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DefaultValue_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_DurationToSeconds_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_DurationToSeconds_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_FileAuthor_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_FileAuthor_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_FileCreatedAt_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_FileCreatedAt_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_FileExtension_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_FileExtension_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_FileMimeType_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_FileMimeType_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_FileName_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_FileName_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_FileSize_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_FileSize_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_Format_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Format_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_Format_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Format_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_FromModel_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_FromModel_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_GenerateBarcode_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_GenerateBarcode_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_GetObjectLink_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_GetObjectLink_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_If_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_If_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_If_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_If_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_If_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_If_3", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ImageFromLibrary_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ImageFromLibrary_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_In_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_In_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_InList_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_InList_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_InList_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_InList_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_IsBrowsable_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_IsBrowsable_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_IsUserInRole_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_IsUserInRole_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_IsUserInRole_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_IsUserInRole_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_Like_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Like_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_Like_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Like_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_List_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_List_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_List_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_List_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ListToDescription_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ListToDescription_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ListToDescription_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ListToDescription_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ListToDescription_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ListToDescription_3", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ListToString_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ListToString_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ListToString_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ListToString_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ListTriple_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ListTriple_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_Math1_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Math1_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_Math2_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Math2_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_Math2_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Math2_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_MathMod_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_MathMod_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_MathMod_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_MathMod_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_NotNull_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_NotNull_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_NullCoalescing_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_NullCoalescing_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_NullCoalescing_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_NullCoalescing_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_OktmoIncludes_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_OktmoIncludes_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_OktmoIncludes_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_OktmoIncludes_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_Pattern_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_Pattern_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_PropertyType_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_PropertyType_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_StringConcatWithDelimeter_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_StringConcatWithDelimeter_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_StringConcatWithDelimeter_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_StringConcatWithDelimeter_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_StringConcatWithDelimeter_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_StringConcatWithDelimeter_3", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_StringLeftRigthChars_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_StringLeftRigthChars_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_StringLeftRigthChars_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_StringLeftRigthChars_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_StringLength_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_StringLength_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_StringOneParam_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_StringOneParam_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_StringSubstringIndex_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_StringSubstringIndex_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_StringSubstringIndex_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_StringSubstringIndex_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_TimeSpan1_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_TimeSpan1_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ToString_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ToString_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ToString_CurrentEntityContainsString {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ToString_CurrentEntityContainsString", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ValueFromChild_1 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ValueFromChild_1", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ValueFromChild_2 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ValueFromChild_2", resourceCulture);
            }
        }

        public static string ModelName_ExpressionArg_ValueFromChild_3 {
            get {
                return ResourceManager.GetString("ModelName_ExpressionArg_ValueFromChild_3", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggAnd {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggAnd", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggAverage {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggAverage", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggCount", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggCreateArray {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggCreateArray", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggFirst {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggFirst", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggFirstSibling {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggFirstSibling", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggIntersectRanges {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggIntersectRanges", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggLast {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggLast", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggLastSibling {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggLastSibling", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggMax {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggMax", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggMin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggMin", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggNextSibling {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggNextSibling", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggOr {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggOr", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggPrevSibling {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggPrevSibling", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_AggSum {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_AggSum", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ApproxExp {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ApproxExp", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ApproxLin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ApproxLin", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ApproxLog {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ApproxLog", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayAverage {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayAverage", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayContains {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayContains", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayCount", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayCreateByCondition {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayCreateByCondition", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayExtract {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayExtract", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayExtractItemsByCondition {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayExtractItemsByCondition", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayFirst {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayFirst", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayIntersectExtract {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayIntersectExtract", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayIntersectNotEmpty {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayIntersectNotEmpty", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayIntersectSize {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayIntersectSize", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayItemSatisfy {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayItemSatisfy", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayMax {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayMax", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArrayMin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArrayMin", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ArraySum {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ArraySum", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_Between {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Between", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_Catalog {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Catalog", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_Container {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Container", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_Contains {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Contains", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_ContainsIC {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_ContainsIC", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_CurrentEntityContainsString {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_CurrentEntityContainsString", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_CurrentUser {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_CurrentUser", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateAddDays {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateAddDays", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateAddDuration {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateAddDuration", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateAddMonths {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateAddMonths", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateAddQuarters {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateAddQuarters", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateAddTimeInterval {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateAddTimeInterval", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateAddWorkDays {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateAddWorkDays", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateAddYears {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateAddYears", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateDate {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateDate", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateDay {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateDay", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateDayCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateDayCount", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateDayCountSpan {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateDayCountSpan", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateFirstDateOfMonth {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateFirstDateOfMonth", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateFirstDateOfQuarter {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateFirstDateOfQuarter", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateFirstDateOfYear {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateFirstDateOfYear", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateHourCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateHourCount", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateLastDateOfMonth {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateLastDateOfMonth", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateLastDateOfQuarter {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateLastDateOfQuarter", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateLastDateOfYear {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateLastDateOfYear", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateMonth {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateMonth", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateNow {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateNow", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateNowDate {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateNowDate", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateTimeAddYearsDuration {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateTimeAddYearsDuration", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateTimeDif {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateTimeDif", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateWorkDayCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateWorkDayCount", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateWorkDayCountSpan {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateWorkDayCountSpan", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateYear {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateYear", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateYearsCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateYearsCount", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DateYearsCountSpan {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DateYearsCountSpan", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DefaultValue {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DefaultValue", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_Div {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Div", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_DurationToSeconds {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_DurationToSeconds", resourceCulture);
            }
        }

        public static string ModelName_ExpressionDescription_Equal {
            get {
                return ResourceManager.GetString("ModelName_ExpressionDescription_Equal", resourceCulture);
            }
        }
    }
}
