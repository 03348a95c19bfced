/*
 * Holds the size and background of one group in the editor layout, with change notification
 * through SetPropertyValue. Width and Height use NaN for an unset size, which WPF treats as
 * automatic sizing. A value of zero is stored as NaN, so zero never collapses a group.
 */
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    public class LayoutGroupViewModel : BaseLayoutViewModel
    {
        public LayoutGroupViewModel(BaseLayoutViewModel parentViewModel)
            : base(parentViewModel)
        {
        }

        private Brush _background;
        private double _width = double.NaN;
        private double _height = double.NaN;

        public double Width
        {
            get { return _width; }
            set
            {
                if (value == 0)
                    SetPropertyValue(ref _width, double.NaN, nameof(Width));
                else
                    SetPropertyValue(ref _width, value, nameof(Width));
            }
        }

        public double Height
        {
            get { return _height; }
            set
            {
                if (value == 0)
                    SetPropertyValue(ref _height, double.NaN, nameof(Height));
                else
                    SetPropertyValue(ref _height, value, nameof(Height));
            }
        }

        public Brush Background
        {
            get { return _background; }
            set { SetPropertyValue(ref _background, value, nameof(Background)); }
        }
    }
}
