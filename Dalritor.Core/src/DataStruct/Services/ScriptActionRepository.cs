using Dalritor.Core.Extensions;

using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.Services
{
    /// <summary>
    /// Репозитоий действий для скриптового поля
    /// </summary>
    public class ScriptActionRepository : IScriptActionRepository
    {
        /// <summary>
        /// Values are Action, Action&lt;string&gt; or Action&lt;DateTime?, string&gt;; callers must
        /// check the delegate type of each entry.
        /// </summary>
        private readonly IDictionary<string, object> _actions = new Dictionary<string, object>();

        /// <summary>
        /// Регистрация действия в репозитории
        /// </summary>
        /// <param name="name"> Имя действия </param>
        /// <param name="action"> Регистрируемое действие </param>
        public void RegisterAction(string name, Action action)
        {
            // An existing name is kept; registering the same name again does not replace the
            // earlier action.
            _actions.AddIfNotContains(name, action);
        }

        /// <summary>
        /// Регистрация действия в репозитории
        /// </summary>
        /// <param name="name"> Имя действия </param>
        /// <param name="action"> Регистрируемое действие </param>
        public void RegisterAction(string name, Action<string> action)
        {
            _actions.AddIfNotContains(name, action);
        }

        /// <summary>
        /// Регистрация действия в репозитории
        /// </summary>
        /// <param name="name"> Имя действия </param>
        /// <param name="action"> Регистрируемое действие </param>
        public void RegisterAction(string name, Action<DateTime?, string> action)
        {
            _actions.AddIfNotContains(name, action);            
        }

        /// <summary>
        /// Снять регистрацию действия в репозитории
        /// </summary>
        /// <param name="name"> Имя действия </param>
        public void UnregisterAction(string name)
        {
            // Removing a name that is not registered does nothing.
            _actions.Remove(name);
        }

        /// <summary>
        /// Получить список действий в репозитории
        /// </summary>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<string, object>> GetActions()
        {
            // Returns the live dictionary, so later registrations show through to callers still
            // enumerating it.
            return _actions;
        }
    }
}
