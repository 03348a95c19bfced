/*
 * Carries display and editing metadata that callers read through eight properties whose setters
 * are private to this class.
 */
using System.ComponentModel;

namespace Dalritor.Core.Common.Reflection
{
    /// <summary>
    /// Property metadata, set once through the constructor: visibility, read-only and security
    /// flags, display texts, and editor and converter attributes.
    /// </summary>
    public class PropertyData
    {
        /// <summary>
        /// Every parameter has a default, so a bare call gives a visible, editable, non-security
        /// entry with null texts, editor and converter; callers can pass only the named arguments
        /// they need.
        /// </summary>
        public PropertyData(bool isHidden = false, bool isSecurity = false, string displayName = null, string description = null,
                            string category = null, EditorAttribute editor = null, TypeConverterAttribute typeConverter = null, bool isReadOnly = false)
        {
            IsHidden = isHidden;
            IsSecurity = isSecurity;
            DisplayName = displayName;
            Description = description;
            Category = category;
            Editor = editor;
            TypeConverter = typeConverter;
            // isReadOnly is the last parameter, so a caller passing arguments by position must
            // supply all seven earlier values to set it.
            IsReadOnly = isReadOnly;
        }

        public bool IsHidden { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool IsSecurity { get; private set; }
        public string DisplayName { get; private set; }
        public string Description { get; private set; }
        public string Category { get; private set; }
        public EditorAttribute Editor { get; private set; }
        public TypeConverterAttribute TypeConverter { get; private set; }
    }
}
