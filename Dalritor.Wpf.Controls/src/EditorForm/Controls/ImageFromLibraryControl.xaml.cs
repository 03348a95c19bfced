/*
 * Code-behind for the image-from-library user control; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Dalritor.Wpf.Controls.EditorForm.Controls
{
    /// <summary>
    /// Interaction logic for ImageFromLibraryControl.xaml
    /// </summary>
    public partial class ImageFromLibraryControl : UserControl
    {
        public ImageFromLibraryControl()
        {
            this.InitializeComponent();
        }
    }
}
