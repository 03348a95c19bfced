using System.Windows.Media;

namespace Dalritor.Wpf.Controls.Tree
{
    /// <summary>
    /// Stands for a fictive sub-catalog level in the parent chain of a tree node (a level that
    /// groups entities by a property value and is no entity itself).
    /// </summary>
    public class FictiveCatalogTreeNodeContext
    {
        public FictiveCatalogTreeNodeContext(string title, ImageSource icon)
        {
            Title = title;
            Icon = icon;
        }

        public string Title { get; }

        public ImageSource Icon { get; }

        public override string ToString()
        {
            return Title;
        }
    }
}
