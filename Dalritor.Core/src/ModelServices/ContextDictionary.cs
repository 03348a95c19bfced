/*
 * A string-keyed dictionary of arbitrary objects with typed reads that insert a default on a miss.
 */
using System.Collections.Generic;

namespace Dalritor.Core.ModelServices
{
    public class ContextDictionary : Dictionary<string, object>
    {
        public T GetData<T>(string key, T defaultValue = default(T)) where T : class
        {
            object data;
            // A stored value of another type comes back as null through as, and a missing key
            // stores defaultValue, so HasData then returns true.
            if (TryGetValue(key, out data)) return data as T;
            Add(key, defaultValue);
            return defaultValue;
        }

        public bool HasData(string key)
        {
            return ContainsKey(key);
        }

        public void ClearData(string key)
        {
            Remove(key);
        }
    }
}
