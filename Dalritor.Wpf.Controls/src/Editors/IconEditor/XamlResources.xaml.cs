/*
 * Code-behind of a resource dictionary that loads its XAML-defined resources when constructed.
 */
using System.Windows;

namespace Dalritor.Wpf.Controls.Editors.IconEditor
{
    public partial class XamlResources : ResourceDictionary
    {
        public XamlResources()
        {
            InitializeComponent();
        }
    }
}
