/*
 * Tracks an entity's property values by integer key in two maps: a baseline of initial values and
 * a map of pending current values, with most members working under one lock. A read of a current
 * value falls back to the initial one. Comparisons use the database form a value exposes through
 * IValueInDbProvider. SetCurrentValue keeps a pending value only while it differs from the initial
 * one, and Merge later folds the pending values into the baseline and clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Collections
{
    public sealed class PropertyValuesDictionary : IPropertyValuesDictionary
    {
        private readonly object _forLock = new object();

        private readonly PropertyValueDictionaryInt _initialValues = new PropertyValueDictionaryInt();
        private readonly PropertyValueDictionaryInt _currentValues = new PropertyValueDictionaryInt();

        public PropertyValuesDictionary()
        {

        }

        /// <summary>
        /// Starts with the other dictionary's initial values as the baseline and no pending values.
        /// </summary>
        public PropertyValuesDictionary(UnchangedPropertyValuesDictionary valuesDictionary)
        {
            _initialValues.AddRange(valuesDictionary.GetInitialValue());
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
                    // A value that provides a database form is replaced by that form, unless the
                    // form is null, in which case the value itself is returned.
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

        public bool TryGetCurrentValueRaw(int property, out object value)
        {
            lock (_forLock)
            {
                if (_currentValues.TryGetValue(property, out value))
                {
                    value = ((value as IValueInDbProvider)?.GetValueForDb()) ?? value;
                    return true;
                }

                // The nested call locks the same object again, which Monitor allows on the same
                // thread.
                return TryGetInitialValueRaw(property, out value);
            }
        }

        public bool TryGetCurrentValue(int property, out object value)
        {
            lock (_forLock)
            {
                return _currentValues.TryGetValue(property, out value) || TryGetInitialValue(property, out value);
            }
        }

        public void SetCurrentValue(int property, object value)
        {
            lock (_forLock)
            {
                object initialRaw;
                // A property must have an initial value before it can get a current one; otherwise
                // ArgumentException is thrown.
                if (!_initialValues.TryGetValue(property, out initialRaw))
                {
                    throw new ArgumentException(nameof(property));
                }

                var valueRaw = ((value as IValueInDbProvider)?.GetValueForDb()) ?? value;
                var initialRawValueForDb = (initialRaw as IValueInDbProvider)?.GetValueForDb() ?? initialRaw;

                // Setting a value back to its initial form removes the pending entry, so the
                // property no longer counts as changed. For example, initial 5, then set 7, then
                // set 5 leaves no current value.
                if (object.Equals(valueRaw, initialRawValueForDb))
                {
                    _currentValues.Remove(property);
                    return;
                }

                _currentValues[property] = value;
            }
        }

        public void SetConvertedValue(int property, IValueInDbProvider value)
        {
            lock (_forLock)
            {
                // The converted value replaces whichever map holds the effective value: the
                // pending map if it has this property, otherwise the baseline.
                if (_currentValues.ContainsKey(property))
                {
                    _currentValues[property] = value;
                }
                else
                {
                    _initialValues[property] = value;
                }
            }
        }

        public bool IsInitialValueEqualTo(int property, object value)
        {
            lock (_forLock)
            {
                object initialRaw;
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
                // A property with neither value counts as null, so passing null for it returns
                // true.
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
                return _currentValues.ContainsKey(property);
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
            lock (_forLock)
            {
                // An empty baseline takes every pending value even when overwriting is off.
                if (overwriteNotNullValues || _initialValues.Count==0)
                {
                    foreach (var curVals in _currentValues)
                    {
                        _initialValues[curVals.Key] = curVals.Value;
                    }
                }
                else
                {
                    // Only keys that are missing from the baseline or hold null there are filled.
                    // For example, initial {1:"a", 2:null} and current {1:"b", 2:"c", 3:"d"} give
                    // initial {1:"a", 2:"c", 3:"d"}, and the "b" is lost when the Clear below
                    // runs.
                    foreach (var curVals in _currentValues)
                    {
                        object nullObject;
                        if (!_initialValues.TryGetValue(curVals.Key, out nullObject) || nullObject==null)
                        {
                            _initialValues[curVals.Key] = curVals.Value;
                        }
                    }
                }

                _currentValues.Clear();
            }
        }

        public bool HasCurrentValues()
        {
            lock (_forLock)
            {
                return _currentValues.Any();
            }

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
                return _currentValues.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
        }

        /// <summary>
        /// Only baseline keys are listed. A key can hold a current value only if it already has an
        /// initial one, so no key is missed.
        /// </summary>
        public IEnumerable<int> GetKeys()
        {
            return _initialValues.Keys;
        }

        public void RemoveCurrentValue(int fullPropertyName)
        {
            lock (_forLock)
            {
                _currentValues.Remove(fullPropertyName);
            }
        }

        /// <summary>
        /// Holds the baseline only; pending values are not carried over.
        /// </summary>
        public UnchangedPropertyValuesDictionary GetUnchangedValuesDictionary()
        {
            return new UnchangedPropertyValuesDictionary(_initialValues);
        }

        public PropertyValueDictionaryInt GetAllValues()
        {
            var result = new PropertyValueDictionaryInt();
            // The baseline is merged first and the pending values second.
            result.Merge(_initialValues);
            result.Merge(_currentValues);
            return result;
        }

        public PropertyValueDictionaryInt GetChangedValues()
        {
            var result = new PropertyValueDictionaryInt();
            result.Merge(_currentValues);
            // Array values with no pending replacement are included too, because their elements
            // change inside the array object rather than through SetCurrentValue.
            result.Merge(_initialValues.Where(pair => pair.Value is IArrayType<IEntity> && !_currentValues.ContainsKey(pair.Key)));
            return result;
        }
    }
}
