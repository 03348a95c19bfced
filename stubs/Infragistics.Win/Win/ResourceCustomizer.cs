// Stand-in for Infragistics.Win.ResourceCustomizer (Infragistics WinForms, not served here):
// texts of a control library replaced by the program, by resource name.
using System.Collections.Generic;

namespace Infragistics.Win
{
    public class ResourceCustomizer
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public void SetCustomizedString(string resourceName, string customizedValue)
        {
            _strings[resourceName] = customizedValue;
        }

        /// <summary>The replaced text, or null when the program replaced none.</summary>
        public string GetCustomizedString(string resourceName)
        {
            string value;
            return _strings.TryGetValue(resourceName, out value) ? value : null;
        }
    }
}
