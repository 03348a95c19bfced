/*
 * Reads and writes an entity's property values, either processed or raw, and tells whether a
 * property's value changed.
 */
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct
{
    public interface IEntityPropertyValueProvider
    {
        object GetValue(IRuntimePropertyInfo property);
        object GetRawValue(IRuntimePropertyInfo property);

        void SetValue(IRuntimePropertyInfo propInfo, object value);

        /// <summary>
        /// The processing flag is required here, while the CombinedEntityPropertyInfo overload
        /// defaults it to true.
        /// </summary>
        void SetValue(IRuntimePropertyInfo propInfo, object value, bool processing);

        void SetValue(CombinedEntityPropertyInfo propInfo, object value, bool processing = true);
        bool IsValueChanged(IEntityPropertyInfo property);
    }
}
