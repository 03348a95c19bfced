/*
 * Holds two layers of property values keyed by integer property id, initial and current, with
 * plain and Raw reads, writes, removal, presence checks and equality tests against either layer.
 * Besides the single-value calls it returns both layers as dictionaries, its keys, and snapshots
 * of all, changed and unchanged values.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.Collections
{
    public interface IPropertyValuesDictionary
    {
        bool TryGetInitialValue(int property, out object value);
        bool TryGetInitialValueRaw(int property, out object value);
        void SetInitialValue(int property, object value);

        bool TryGetCurrentValueRaw(int property, out object value);
        bool TryGetCurrentValue(int property, out object value);
        void SetCurrentValue(int property, object value);
        /// <summary>
        /// Unlike SetCurrentValue, this takes an IValueInDbProvider rather than a plain object.
        /// </summary>
        void SetConvertedValue(int property, IValueInDbProvider value);
        bool IsInitialValueEqualTo(int property, object value);
        bool IsValueEqualToCurrentValue(int property, object value);
        bool ContainesCurrentValue(int property);
        bool ContainesInitialValue(int property);
        /// <summary>
        /// overwriteNotNullValues is true unless the caller passes false.
        /// </summary>
        void Merge(bool overwriteNotNullValues = true);
        bool HasCurrentValues();
        IDictionary<int, object> GetInitialValue();
        IDictionary<int, object> GetCurrentValue();
        IEnumerable<int> GetKeys();
        void RemoveCurrentValue(int fullPropertyName);

        UnchangedPropertyValuesDictionary GetUnchangedValuesDictionary();
        PropertyValueDictionaryInt GetAllValues();
        PropertyValueDictionaryInt GetChangedValues();
    }
}
