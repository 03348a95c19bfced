// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.PopupColorEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A colour editor with a popup: Color follows the edit value.</summary>
    public class PopupColorEdit : PopupBaseEdit
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register(nameof(Color), typeof(Color), typeof(PopupColorEdit),
                new FrameworkPropertyMetadata(Colors.Transparent, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnColorChanged));

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (newValue is Color && !Equals(Color, newValue))
            {
                Color = (Color)newValue;
            }

            base.OnEditValueChanged(oldValue, newValue);
        }

        private static void OnColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (PopupColorEdit)d;

            if (!Equals(edit.EditValue, e.NewValue))
            {
                edit.EditValue = e.NewValue;
            }
        }
    }
}
