/*
 * Registry of named script actions that accepts delegates of three shapes: no argument, a string,
 * or a nullable DateTime plus a string.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.Services {
    public interface IScriptActionRepository {
        void RegisterAction(string name, Action action);
        void RegisterAction(string name, Action<string> action);
        void RegisterAction(string name, Action<DateTime?,string> action);
        void UnregisterAction(string name);
        /// <summary>
        /// Values come back typed as object, so a caller has to cast a value to a delegate type
        /// before invoking it.
        /// </summary>
        IEnumerable<KeyValuePair<string, object>> GetActions();
    }
}
