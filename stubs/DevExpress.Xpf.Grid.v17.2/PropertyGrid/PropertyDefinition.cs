// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.PropertyGrid.PropertyDefinition. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.PropertyGrid
{
    /// <summary>
    /// Says how the property at Path is edited: its editor settings. <see cref="RaiseValidateCell"/>
    /// runs the ValidateCell handlers on a new value.
    /// </summary>
    public class PropertyDefinition : PropertyDefinitionBase
    {
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register(nameof(Path), typeof(string), typeof(PropertyDefinition));

        public static readonly DependencyProperty EditSettingsProperty =
            DependencyProperty.Register(nameof(EditSettings), typeof(BaseEditSettings), typeof(PropertyDefinition));

        public static readonly DependencyProperty PostOnEditValueChangedProperty =
            DependencyProperty.Register(nameof(PostOnEditValueChanged), typeof(bool), typeof(PropertyDefinition));

        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        public BaseEditSettings EditSettings
        {
            get { return (BaseEditSettings)GetValue(EditSettingsProperty); }
            set { SetValue(EditSettingsProperty, value); }
        }

        public bool PostOnEditValueChanged
        {
            get { return (bool)GetValue(PostOnEditValueChangedProperty); }
            set { SetValue(PostOnEditValueChangedProperty, value); }
        }

        public event ValidateCellEventHandler ValidateCell;

        /// <summary>Runs the ValidateCell handlers on a new value; true when none refused it.</summary>
        public bool RaiseValidateCell(object oldValue, object newValue, out object errorContent)
        {
            var e = new ValidateCellEventArgs(oldValue, newValue);
            ValidateCell?.Invoke(this, e);
            errorContent = e.ErrorContent;
            return e.IsValid;
        }
    }
}
