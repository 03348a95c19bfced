/*
 * Connects a library-image picker to the property edited by its parent EditorLayoutViewModel: the
 * identifier is read from the entity's stored raw value, a new choice is written through the
 * parent's Value, and the preview is built from that Value.
 */
using System.Windows.Media;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.Controls
{
    internal class ImageFromLibraryControlViewModel : ViewModelBase
    {
        private readonly EditorLayoutViewModel _parentViewModel;

        public ImageFromLibraryControlViewModel(EditorLayoutViewModel parentViewModel)
        {
            _parentViewModel = parentViewModel;
        }

        public string ImageUid
        {
            get
            {
                // Reads the entity's stored value, not the parent's Value; a null raw value gives
                // a null identifier.
                var uid = _parentViewModel.Entity
                    .GetRawValue(_parentViewModel.Entity.EntityType.GetProperty(_parentViewModel.PropertyName, true));
                return uid?.ToString();
            }
            set
            {
                _parentViewModel.Value = value;
                OnPropertyChanged(nameof(ImageSource));
            }
        }

        public ImageSource ImageSource
        {
            get
            {
                // Anything other than a System.Drawing.Bitmap, including null, shows no image.
                if (!(_parentViewModel.Value is System.Drawing.Bitmap image))
                    return null;
                return image.ToImageSource();
            }
        }
    }
}
