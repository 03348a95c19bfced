namespace Dalritor.Common.Resource.Properties {
    using System;
    
    
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Is browsable.
        /// </summary>
        public static string ModelName_ExpressionName_IsBrowsable {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_IsBrowsable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is user in role.
        /// </summary>
        public static string ModelName_ExpressionName_IsUserInRole {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_IsUserInRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Less.
        /// </summary>
        public static string ModelName_ExpressionName_Less {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Less", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Less or equal.
        /// </summary>
        public static string ModelName_ExpressionName_LessOrEqual {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_LessOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Like.
        /// </summary>
        public static string ModelName_ExpressionName_Like {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Like", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List all.
        /// </summary>
        public static string ModelName_ExpressionName_ListAll {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List any.
        /// </summary>
        public static string ModelName_ExpressionName_ListAny {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListAny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List average.
        /// </summary>
        public static string ModelName_ExpressionName_ListAverage {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListAverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List contains.
        /// </summary>
        public static string ModelName_ExpressionName_ListContains {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListContains", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List count.
        /// </summary>
        public static string ModelName_ExpressionName_ListCount {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List create array.
        /// </summary>
        public static string ModelName_ExpressionName_ListCreateArray {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListCreateArray", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List create array by items.
        /// </summary>
        public static string ModelName_ExpressionName_ListCreateArrayByItems {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListCreateArrayByItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List first.
        /// </summary>
        public static string ModelName_ExpressionName_ListFirst {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List first item.
        /// </summary>
        public static string ModelName_ExpressionName_ListFirstItem {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListFirstItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List item position.
        /// </summary>
        public static string ModelName_ExpressionName_ListItemPosition {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListItemPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List last.
        /// </summary>
        public static string ModelName_ExpressionName_ListLast {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListLast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List last item.
        /// </summary>
        public static string ModelName_ExpressionName_ListLastItem {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListLastItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List max.
        /// </summary>
        public static string ModelName_ExpressionName_ListMax {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List min.
        /// </summary>
        public static string ModelName_ExpressionName_ListMin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List next.
        /// </summary>
        public static string ModelName_ExpressionName_ListNext {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List prev.
        /// </summary>
        public static string ModelName_ExpressionName_ListPrev {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListPrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List start.
        /// </summary>
        public static string ModelName_ExpressionName_ListStart {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List sum.
        /// </summary>
        public static string ModelName_ExpressionName_ListSum {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListSum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List convert to description.
        /// </summary>
        public static string ModelName_ExpressionName_ListToDescription {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListToDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List convert to string.
        /// </summary>
        public static string ModelName_ExpressionName_ListToString {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ListToString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Math abs.
        /// </summary>
        public static string ModelName_ExpressionName_MathAbs {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MathAbs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Math max.
        /// </summary>
        public static string ModelName_ExpressionName_MathMax {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MathMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Math min.
        /// </summary>
        public static string ModelName_ExpressionName_MathMin {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MathMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Math mod.
        /// </summary>
        public static string ModelName_ExpressionName_MathMod {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MathMod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Math power.
        /// </summary>
        public static string ModelName_ExpressionName_MathPower {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MathPower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Math round.
        /// </summary>
        public static string ModelName_ExpressionName_MathRound {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MathRound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Math sign.
        /// </summary>
        public static string ModelName_ExpressionName_MathSign {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MathSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More.
        /// </summary>
        public static string ModelName_ExpressionName_More {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_More", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More or equal.
        /// </summary>
        public static string ModelName_ExpressionName_MoreOrEqual {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MoreOrEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi add.
        /// </summary>
        public static string ModelName_ExpressionName_MultyAdd {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MultyAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi and.
        /// </summary>
        public static string ModelName_ExpressionName_MultyAnd {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MultyAnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi concat string.
        /// </summary>
        public static string ModelName_ExpressionName_MultyConcatString {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MultyConcatString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi concat text.
        /// </summary>
        public static string ModelName_ExpressionName_MultyConcatText {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MultyConcatText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi list.
        /// </summary>
        public static string ModelName_ExpressionName_MultyList {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MultyList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multy mul.
        /// </summary>
        public static string ModelName_ExpressionName_MultyMul {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MultyMul", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi or.
        /// </summary>
        public static string ModelName_ExpressionName_MultyOr {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_MultyOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not.
        /// </summary>
        public static string ModelName_ExpressionName_Not {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Not", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not equal.
        /// </summary>
        public static string ModelName_ExpressionName_NotEqual {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_NotEqual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not null.
        /// </summary>
        public static string ModelName_ExpressionName_NotNull {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_NotNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Null.
        /// </summary>
        public static string ModelName_ExpressionName_Null {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Null", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Null coalescing.
        /// </summary>
        public static string ModelName_ExpressionName_NullCoalescing {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_NullCoalescing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object type.
        /// </summary>
        public static string ModelName_ExpressionName_ObjectType {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ObjectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern.
        /// </summary>
        public static string ModelName_ExpressionName_Pattern {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Pattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property type.
        /// </summary>
        public static string ModelName_ExpressionName_PropertyType {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_PropertyType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String concat with delimiter.
        /// </summary>
        public static string ModelName_ExpressionName_StringConcatWithDelimeter {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_StringConcatWithDelimeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String left chars.
        /// </summary>
        public static string ModelName_ExpressionName_StringLeftChars {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_StringLeftChars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String length.
        /// </summary>
        public static string ModelName_ExpressionName_StringLength {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_StringLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String right chars.
        /// </summary>
        public static string ModelName_ExpressionName_StringRigthChars {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_StringRigthChars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String substring index.
        /// </summary>
        public static string ModelName_ExpressionName_StringSubstringIndex {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_StringSubstringIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String to camel.
        /// </summary>
        public static string ModelName_ExpressionName_StringToCamel {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_StringToCamel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String to lower.
        /// </summary>
        public static string ModelName_ExpressionName_StringToLower {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_StringToLower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String to upper.
        /// </summary>
        public static string ModelName_ExpressionName_StringToUpper {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_StringToUpper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sub.
        /// </summary>
        public static string ModelName_ExpressionName_Sub {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Sub", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch.
        /// </summary>
        public static string ModelName_ExpressionName_Switch {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_Switch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch search.
        /// </summary>
        public static string ModelName_ExpressionName_SwitchSearch {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_SwitchSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time span days.
        /// </summary>
        public static string ModelName_ExpressionName_TimeSpanDays {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_TimeSpanDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time span hours.
        /// </summary>
        public static string ModelName_ExpressionName_TimeSpanHours {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_TimeSpanHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time span minutes.
        /// </summary>
        public static string ModelName_ExpressionName_TimeSpanMinutes {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_TimeSpanMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time span seconds.
        /// </summary>
        public static string ModelName_ExpressionName_TimeSpanSeconds {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_TimeSpanSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To string.
        /// </summary>
        public static string ModelName_ExpressionName_ToString {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ToString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate container.
        /// </summary>
        public static string ModelName_ExpressionName_ValidateContainer {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ValidateContainer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value from child.
        /// </summary>
        public static string ModelName_ExpressionName_ValueFromChild {
            get {
                return ResourceManager.GetString("ModelName_ExpressionName_ValueFromChild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Caption.
        /// </summary>
        public static string ModelName_ExpressionParameter_Caption {
            get {
                return ResourceManager.GetString("ModelName_ExpressionParameter_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string ModelName_ExpressionParameter_Filter {
            get {
                return ResourceManager.GetString("ModelName_ExpressionParameter_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter.
        /// </summary>
        public static string ModelName_ExpressionParameter_Parameter {
            get {
                return ResourceManager.GetString("ModelName_ExpressionParameter_Parameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value.
        /// </summary>
        public static string ModelName_ExpressionParameter_Value {
            get {
                return ResourceManager.GetString("ModelName_ExpressionParameter_Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expression parameters.
        /// </summary>
        public static string ModelName_ExpressionParameters {
            get {
                return ResourceManager.GetString("ModelName_ExpressionParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The collection of consist of expression parameters.
        /// </summary>
        public static string ModelName_ExpressionParametersDescription {
            get {
                return ResourceManager.GetString("ModelName_ExpressionParametersDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expression parameters.
        /// </summary>
        public static string ModelName_ExpressionParametersMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_ExpressionParametersMetaProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The meta property for expression in user interface.
        /// </summary>
        public static string ModelName_ExpressionParametersMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ExpressionParametersMetaPropertyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string ModelName_ExpressReport_Active {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Call from menu.
        /// </summary>
        public static string ModelName_ExpressReport_CallFromMenu {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_CallFromMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Call from object.
        /// </summary>
        public static string ModelName_ExpressReport_CallFromObject {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_CallFromObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Call from toolbar.
        /// </summary>
        public static string ModelName_ExpressReport_CallFromToolbar {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_CallFromToolbar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default value.
        /// </summary>
        public static string ModelName_ExpressReport_DefaultValue {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_DefaultValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From menu.
        /// </summary>
        public static string ModelName_ExpressReport_FromMenu {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_FromMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From object.
        /// </summary>
        public static string ModelName_ExpressReport_FromObject {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_FromObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From toolbar.
        /// </summary>
        public static string ModelName_ExpressReport_FromToolbar {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_FromToolbar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group.
        /// </summary>
        public static string ModelName_ExpressReport_Group {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Icon.
        /// </summary>
        public static string ModelName_ExpressReport_Icon {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_Icon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link.
        /// </summary>
        public static string ModelName_ExpressReport_Link {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_Link", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link restrictions.
        /// </summary>
        public static string ModelName_ExpressReport_LinkRestrictions {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_LinkRestrictions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string ModelName_ExpressReport_Name {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order.
        /// </summary>
        public static string ModelName_ExpressReport_Order {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter name.
        /// </summary>
        public static string ModelName_ExpressReport_ParameterName {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preview.
        /// </summary>
        public static string ModelName_ExpressReport_Preview {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_Preview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property name.
        /// </summary>
        public static string ModelName_ExpressReport_PropertyName {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_PropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recursion.
        /// </summary>
        public static string ModelName_ExpressReport_Recursion {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_Recursion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type name.
        /// </summary>
        public static string ModelName_ExpressReport_TypeName {
            get {
                return ResourceManager.GetString("ModelName_ExpressReport_TypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extended dictionary.
        /// </summary>
        public static string ModelName_ExtendedDictionary {
            get {
                return ResourceManager.GetString("ModelName_ExtendedDictionary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The extended dictionary for search in object and json.
        /// </summary>
        public static string ModelName_ExtendedDictionaryDescription {
            get {
                return ResourceManager.GetString("ModelName_ExtendedDictionaryDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to February.
        /// </summary>
        public static string ModelName_February {
            get {
                return ResourceManager.GetString("ModelName_February", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill color.
        /// </summary>
        public static string ModelName_FillColor {
            get {
                return ResourceManager.GetString("ModelName_FillColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The color of filler.
        /// </summary>
        public static string ModelName_FillColorDescription {
            get {
                return ResourceManager.GetString("ModelName_FillColorDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horisontal stroke.
        /// </summary>
        public static string ModelName_FillStyleHorisontalStroke {
            get {
                return ResourceManager.GetString("ModelName_FillStyleHorisontalStroke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left 45 angle stroke.
        /// </summary>
        public static string ModelName_FillStyleLeft45AngleStroke {
            get {
                return ResourceManager.GetString("ModelName_FillStyleLeft45AngleStroke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right 45 angle stroke.
        /// </summary>
        public static string ModelName_FillStyleRight45AngleStroke {
            get {
                return ResourceManager.GetString("ModelName_FillStyleRight45AngleStroke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Solid.
        /// </summary>
        public static string ModelName_FillStyleSolid {
            get {
                return ResourceManager.GetString("ModelName_FillStyleSolid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical stroke.
        /// </summary>
        public static string ModelName_FillStyleVerticalStroke {
            get {
                return ResourceManager.GetString("ModelName_FillStyleVerticalStroke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Whether the filtering for edit.
        /// </summary>
        public static string ModelName_FilterEnabledForEditDescription {
            get {
                return ResourceManager.GetString("ModelName_FilterEnabledForEditDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter enabled for edit.
        /// </summary>
        public static string ModelName_FilterEnabledForEditDisplayName {
            get {
                return ResourceManager.GetString("ModelName_FilterEnabledForEditDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filtering.
        /// </summary>
        public static string ModelName_Filtering {
            get {
                return ResourceManager.GetString("ModelName_Filtering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string ModelName_FilterMetaPropertyCaption {
            get {
                return ResourceManager.GetString("ModelName_FilterMetaPropertyCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Конфигурация фильтра.
        /// </summary>
        public static string ModelName_FilterMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_FilterMetaPropertyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First.
        /// </summary>
        public static string ModelName_First {
            get {
                return ResourceManager.GetString("ModelName_First", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forced save dynamic.
        /// </summary>
        public static string ModelName_ForcedSaveDynamic {
            get {
                return ResourceManager.GetString("ModelName_ForcedSaveDynamic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alignment.
        /// </summary>
        public static string ModelName_FormDesigner_Alignment {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Alignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Anchor.
        /// </summary>
        public static string ModelName_FormDesigner_Anchor {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Anchor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Appearance.
        /// </summary>
        public static string ModelName_FormDesigner_Appearance {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Appearance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto size.
        /// </summary>
        public static string ModelName_FormDesigner_AutoSize {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_AutoSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autosize by image.
        /// </summary>
        public static string ModelName_FormDesigner_AutosizeByImage {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_AutosizeByImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background image.
        /// </summary>
        public static string ModelName_FormDesigner_BackgroundImage {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_BackgroundImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border.
        /// </summary>
        public static string ModelName_FormDesigner_Border {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Border", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check align.
        /// </summary>
        public static string ModelName_FormDesigner_CheckAlign {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_CheckAlign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data.
        /// </summary>
        public static string ModelName_FormDesigner_Data {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dock.
        /// </summary>
        public static string ModelName_FormDesigner_Dock {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Dock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entity type.
        /// </summary>
        public static string ModelName_FormDesigner_EntityType {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_EntityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expression.
        /// </summary>
        public static string ModelName_FormDesigner_Expression {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Expression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string ModelName_FormDesigner_Filter {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        public static string ModelName_FormDesigner_Height {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Height", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is with tabs when shown in browser.
        /// </summary>
        public static string ModelName_FormDesigner_IsWithTabsWhenShownInBrowser {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_IsWithTabsWhenShownInBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shown with tabs in browser.
        /// </summary>
        public static string ModelName_FormDesigner_IsWithTabsWhenShownInBrowser_Full {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_IsWithTabsWhenShownInBrowser_Full", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List form.
        /// </summary>
        public static string ModelName_FormDesigner_ListViewForm {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_ListViewForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position.
        /// </summary>
        public static string ModelName_FormDesigner_Position {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Property info.
        /// </summary>
        public static string ModelName_FormDesigner_PropertyInfo {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_PropertyInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab.
        /// </summary>
        public static string ModelName_FormDesigner_Tab {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Tab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab index.
        /// </summary>
        public static string ModelName_FormDesigner_TabIndex {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_TabIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab stop.
        /// </summary>
        public static string ModelName_FormDesigner_TabStop {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_TabStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string ModelName_FormDesigner_Text {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web.
        /// </summary>
        public static string ModelName_FormDesigner_Web {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Web", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        public static string ModelName_FormDesigner_Width {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Width", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X.
        /// </summary>
        public static string ModelName_FormDesigner_X {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y.
        /// </summary>
        public static string ModelName_FormDesigner_Y {
            get {
                return ResourceManager.GetString("ModelName_FormDesigner_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to fourth.
        /// </summary>
        public static string ModelName_Fourth {
            get {
                return ResourceManager.GetString("ModelName_Fourth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Friday.
        /// </summary>
        public static string ModelName_Friday {
            get {
                return ResourceManager.GetString("ModelName_Friday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to function.
        /// </summary>
        public static string ModelName_Function {
            get {
                return ResourceManager.GetString("ModelName_Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string ModelName_GeneralCategory {
            get {
                return ResourceManager.GetString("ModelName_GeneralCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graded meta property.
        /// </summary>
        public static string ModelName_GradedMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_GradedMetaProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The meta property for graded by criterias.
        /// </summary>
        public static string ModelName_GradedMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_GradedMetaPropertyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow auto filter.
        /// </summary>
        public static string ModelName_GridColumn_AllowAutoFilter {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowAutoFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether a user can filter rows by using the filter row showed below this column.
        /// </summary>
        public static string ModelName_GridColumn_AllowAutoFilterDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowAutoFilterDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow best fit.
        /// </summary>
        public static string ModelName_GridColumn_AllowBestFit {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowBestFit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether the user is allowed to change the size of this column in its best fit mode using the column header splitter.
        /// </summary>
        public static string ModelName_GridColumn_AllowBestFitDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowBestFitDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow column filtering.
        /// </summary>
        public static string ModelName_GridColumn_AllowColumnFiltering {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowColumnFiltering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether filtering against this column is allowed using the grid&apos;s UI.
        /// </summary>
        public static string ModelName_GridColumn_AllowColumnFilteringDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowColumnFilteringDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow grouping.
        /// </summary>
        public static string ModelName_GridColumn_AllowGrouping {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowGrouping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether grouping against this column is allowed using the grid&apos;s UI.
        /// </summary>
        public static string ModelName_GridColumn_AllowGroupingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowGroupingDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow moving.
        /// </summary>
        public static string ModelName_GridColumn_AllowMoving {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowMoving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether a user can move the column in its current View.
        /// </summary>
        public static string ModelName_GridColumn_AllowMovingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowMovingDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow resizing.
        /// </summary>
        public static string ModelName_GridColumn_AllowResizing {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowResizing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GridColumn.AllowResizing property.
        /// </summary>
        public static string ModelName_GridColumn_AllowResizingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowResizingDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow server filtering.
        /// </summary>
        public static string ModelName_GridColumn_AllowServerFiltering {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowServerFiltering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether filtering against this column is executed on the server-side.
        /// </summary>
        public static string ModelName_GridColumn_AllowServerFilteringDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowServerFilteringDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow sorting.
        /// </summary>
        public static string ModelName_GridColumn_AllowSorting {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowSorting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether sorting against this column is allowed using the grid&apos;s UI.
        /// </summary>
        public static string ModelName_GridColumn_AllowSortingDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AllowSortingDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto filter condition.
        /// </summary>
        public static string ModelName_GridColumn_AutoFilterCondition {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AutoFilterCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies what condition a built-in automatic filter row will use to filter column values.
        /// </summary>
        public static string ModelName_GridColumn_AutoFilterConditionDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_AutoFilterConditionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unbound expression.
        /// </summary>
        public static string ModelName_GridColumn_CalcExpressionText {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_CalcExpressionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expression to calculate the unbound column&apos;s value.
        /// </summary>
        public static string ModelName_GridColumn_CalcExpressionTextDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_CalcExpressionTextDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field name.
        /// </summary>
        public static string ModelName_GridColumn_FieldName {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_FieldName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gets or sets the name of the column in the list of property.
        /// </summary>
        public static string ModelName_GridColumn_FieldNameDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_FieldNameDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter popup mode.
        /// </summary>
        public static string ModelName_GridColumn_FilterPopupMode {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_FilterPopupMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies the editor that is used to display and edit the value, contained in the column&apos;s filter drop-down.
        /// </summary>
        public static string ModelName_GridColumn_FilterPopupModeDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_FilterPopupModeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shown in a fixed part.
        /// </summary>
        public static string ModelName_GridColumn_Fixed {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_Fixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether the column should be shown in the fixed view part (return to the left).
        /// </summary>
        public static string ModelName_GridColumn_FixedDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_FixedDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed width.
        /// </summary>
        public static string ModelName_GridColumn_FixedWidth {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_FixedWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If the header&apos;s caption has been left aligned, Specifies whether a column should be resized to its best-fit size when a user double-clicks the header&apos;s edge.
        /// </summary>
        public static string ModelName_GridColumn_FixedWidthDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_FixedWidthDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group interval.
        /// </summary>
        public static string ModelName_GridColumn_GroupInterval {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_GroupInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gets or sets the grouping interval for the column.
        /// </summary>
        public static string ModelName_GridColumn_GroupIntervalDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_GroupIntervalDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Caption.
        /// </summary>
        public static string ModelName_GridColumn_Header {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gets or sets the text displayed in the column header.
        /// </summary>
        public static string ModelName_GridColumn_HeaderDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_HeaderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Immediate update auto filter.
        /// </summary>
        public static string ModelName_GridColumn_ImmediateUpdateAutoFilter {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_ImmediateUpdateAutoFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether the filter based on the value entered in the auto filter row, is applied to the View immediately.
        /// </summary>
        public static string ModelName_GridColumn_ImmediateUpdateAutoFilterDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_ImmediateUpdateAutoFilterDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Immediate update column filter.
        /// </summary>
        public static string ModelName_GridColumn_ImmediateUpdateColumnFilter {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_ImmediateUpdateColumnFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specifies whether the filter, created using selection criteria from the column&apos;s pop-up filter window, is applied to the View immediately.
        /// </summary>
        public static string ModelName_GridColumn_ImmediateUpdateColumnFilterDescription {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_ImmediateUpdateColumnFilterDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimal width.
        /// </summary>
        public static string ModelName_GridColumn_MinWidth {
            get {
                return ResourceManager.GetString("ModelName_GridColumn_MinWidth", resourceCulture);
            }
        }
    }
}
