// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.Theme. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Core
{
    /// <summary>A named visual theme. Only the names are kept: no theme resources are here.</summary>
    public class Theme
    {
        public static readonly Theme DXStyle = new Theme("DXStyle");

        private static readonly List<Theme> ThemesList = new List<Theme> { DXStyle };

        public Theme(string name)
        {
            Name = name;
        }

        public static ReadOnlyCollection<Theme> Themes
        {
            get { return ThemesList.AsReadOnly(); }
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
