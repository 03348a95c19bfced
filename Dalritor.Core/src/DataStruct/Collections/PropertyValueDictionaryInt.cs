/*
 * A dictionary keyed by integer ids that holds property values as objects. It offers a merge that
 * either overwrites or only fills gaps, and a lookup that hides deleted entities.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.Collections
{
    public sealed class PropertyValueDictionaryInt : Dictionary<int, object>
    {
        /// <summary>
        /// With overwriting, or when the dictionary is empty, every source pair is copied and later
        /// duplicates win. Otherwise only missing or null-valued keys are filled. Example:
        /// {1:"a",2:null} merged without overwriting with {1:"x",2:"y",3:"z"} gives
        /// {1:"a",2:"y",3:"z"}.
        /// </summary>
        public void Merge(IEnumerable<KeyValuePair<int, object>> source, bool overwriteNotNullValues = true)
        {
            if (overwriteNotNullValues || Count == 0)
            {
                foreach (var kVp in source)
                {
                    this[kVp.Key] = kVp.Value;
                }
            }
            else
            {
                foreach (var kvp in source)
                {
                    if (!TryGetValue(kvp.Key, out object curValue) || curValue == null)
                    {
                        this[kvp.Key] = kvp.Value;
                    }
                }
            }
        }

        /// <summary>
        /// A missing key and an IEntity marked deleted both give null; any other value is returned
        /// as stored.
        /// </summary>
        public object GetNotDeletedValueOrNull(int name)
        {
            TryGetValue(name, out object res);
            if (res is IEntity entity && entity.IsDeleted)
            {
                return null;
            }
            return res;
        }
    }
}
