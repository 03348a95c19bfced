/*
 * Implements the same property-value interface over a single map of initial values, which also
 * serve as the current values. Reads and comparisons work as in the two-map version. Changes to
 * current values are rejected by SetCurrentValue, ignored by Merge and RemoveCurrentValue, and
 * never reported: HasCurrentValues and ContainesCurrentValue return false, and GetChangedValues
 * returns an empty map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Collections
{
    public sealed class UnchangedPropertyValuesDictionary : IPropertyValuesDictionary
    {
        private readonly object _forLock = new object();

        private readonly PropertyValueDictionaryInt _initialValues = new PropertyValueDictionaryInt();

        public UnchangedPropertyValuesDictionary()
        {

        }

        public UnchangedPropertyValuesDictionary(PropertyValueDictionaryInt initialValues)
        {
            // Fills this instance's own map from the given entries.
            _initialValues.AddRange(initialValues);
        }

        public bool TryGetInitialValue(int property, out object value)
        {
            lock (_forLock)
            {
                return _initialValues.TryGetValue(property, out value);
            }
        }

        public bool TryGetInitialValueRaw(int property, out object value)
        {
            lock (_forLock)
            {
                if (_initialValues.TryGetValue(property, out value))
                {
                    value = ((value as IValueInDbProvider)?.GetValueForDb()) ?? value;
                    return true;
                }

                return false;
            }
        }

        public void SetInitialValue(int property, object value)
        {
            lock (_forLock)
            {
                _initialValues[property] = value;
            }
        }

        /// <summary>
        /// Every current read is answered from the initial values.
        /// </summary>
        public bool TryGetCurrentValue(int property, out object value)
        {
            lock (_forLock)
            {
                return _initialValues.TryGetValue(property, out value);
            }
        }

        public bool TryGetCurrentValueRaw(int property, out object value)
        {
            lock (_forLock)
            {
                if (_initialValues.TryGetValue(property, out value))
                {
                    value = ((value as IValueInDbProvider)?.GetValueForDb()) ?? value;
                    return true;
                }

                return false;
            }
        }

        public void SetCurrentValue(int property, object value)
        {
            // Callers must not set current values on this type; only initial values and converted
            // values can be written.
            throw new NotSupportedException();
        }

        public void SetConvertedValue(int property, IValueInDbProvider value)
        {
            lock (_forLock)
            {
                // With no pending map, the converted value always replaces the initial one.
                _initialValues[property] = value;
            }
        }

        public bool IsInitialValueEqualTo(int property, object value)
        {
            lock (_forLock)
            {
                object initialRaw;
                // As in the two-map version, a property without an initial value throws
                // ArgumentException.
                if (!_initialValues.TryGetValue(property, out initialRaw))
                {
                    throw new ArgumentException(nameof(property));
                }

                var valueRaw = ((value as IValueInDbProvider)?.GetValueForDb()) ?? value;
                var initialRawRaw = (initialRaw as IValueInDbProvider)?.GetValueForDb() ?? initialRaw;

                return object.Equals(valueRaw, initialRawRaw);
            }
        }

        public bool IsValueEqualToCurrentValue(int property, object value)
        {
            lock (_forLock)
            {
                object currentValue;
                // A missing property is treated as null, so passing null for an unknown key
                // returns true.
                if (!TryGetCurrentValueRaw(property, out currentValue))
                {
                    currentValue = null;
                }

                var valueRaw = ((value as IValueInDbProvider)?.GetValueForDb()) ?? value;
                var currentValueRaw = (currentValue as IValueInDbProvider)?.GetValueForDb() ?? currentValue;

                return object.Equals(valueRaw, currentValueRaw);
            }
        }

        public bool ContainesCurrentValue(int property)
        {
            lock (_forLock)
            {
                // There is never a current value, whatever the key.
                return false;
            }
        }

        public bool ContainesInitialValue(int property)
        {
            lock (_forLock)
            {
                return _initialValues.ContainsKey(property);
            }
        }

        public void Merge(bool overwriteNotNullValues = true)
        {

        }

        public bool HasCurrentValues()
        {
            return false;
        }

        public IDictionary<int, object> GetInitialValue()
        {
            lock (_forLock)
            {
                return _initialValues.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
        }

        public IDictionary<int, object> GetCurrentValue()
        {
            lock (_forLock)
            {
                // Returns a copy of the initial values, which serve as the current values here.
                return _initialValues.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
        }

        public IEnumerable<int> GetKeys()
        {
            lock (_forLock)
            {
                // The Keys view is returned after the lock is released, so later changes to the
                // map show through it.
                return _initialValues.Keys;
            }
        }

        public void RemoveCurrentValue(int fullPropertyName)
        {

        }

        public UnchangedPropertyValuesDictionary GetUnchangedValuesDictionary()
        {
            // The instance already holds only unchanged values, so it returns itself instead of a
            // copy.
            return this;
        }

        public PropertyValueDictionaryInt GetAllValues()
        {
            // The internal map itself is returned, not a copy, so changes made to the result
            // change this object.
            return _initialValues;
        }

        public PropertyValueDictionaryInt GetChangedValues()
        {
            // Returns a new empty map on each call, since nothing here is ever changed.
            return new PropertyValueDictionaryInt();
        }
    }
}
