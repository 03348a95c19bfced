// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.ApplicationThemeHelper. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Core
{
    /// <summary>Holds the name of the theme of the application.</summary>
    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }
    }
}
