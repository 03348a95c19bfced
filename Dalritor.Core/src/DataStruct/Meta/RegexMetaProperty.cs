namespace Dalritor.Core.DataStruct.Meta
{
    public class RegexMetaProperty : MetaProperty
    {
        #region Public Methods
        /// <summary>
        /// Returns the stored pattern string as is; no regex compilation or validation happens
        /// here.
        /// </summary>
        public static string GetRegExpression(IObjectMetaPropertyProvider obj)
        {
            return GetValue<string>(obj, EntityMemberInfo.RegexStringMetaProperty);
        }

        public static void SetRegExpression(
            IObjectMetaPropertyProvider obj,
            string value)
        {
            SetValue(obj, EntityMemberInfo.RegexStringMetaProperty, value);
        }

        /// <summary>
        /// Reads the message stored next to the pattern through MessageMetaProperty; it has its own
        /// default and is not tied to the pattern being set.
        /// </summary>
        public static string GetRegMesssage(IObjectMetaPropertyProvider obj)
        {
            return GetValue<string>(obj, EntityMemberInfo.MessageMetaProperty);
        }

        public static void SetRegMessage(
            IObjectMetaPropertyProvider obj,
            string value)
        {
            SetValue(obj, EntityMemberInfo.MessageMetaProperty, value);
        }
        #endregion
    }
}
