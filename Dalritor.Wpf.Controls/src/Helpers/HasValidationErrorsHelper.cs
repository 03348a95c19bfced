using System.Windows;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.Helpers {
    /// <summary>
    /// Attached property that copies an element's validation-error flag into the editor form view
    /// model.
    /// </summary>
    public class HasValidationErrorsHelper {
        /// <summary>
        /// <see cref="DependencyProperty" /> for the HasValidationErrors property. This property represents whether a <see cref="FrameworkElement" /> that wraps the <see cref="Binding" /> to an item that implements the
        /// <see cref="IDataErrorInfo" /> interface has validation errors.
        /// </summary>
        public static readonly DependencyProperty HasValidationErrorsProperty =
            DependencyProperty.RegisterAttached(
                "HasValidationErrors",
                typeof(bool),
                typeof(HasValidationErrorsHelper),
                new PropertyMetadata(false, OnHasValidationErrorsChanged)
            );

        /// <summary>
        /// Helper for getting HasValidationErrors property from <see cref="DependencyObject" />.
        /// </summary>
        /// <param name="target"><see cref="DependencyObject" /> to get HasValidationErrors property from.</param>
        public static bool GetHasValidationErrors(DependencyObject target) {
            // Unboxing is safe because the property is registered as bool with default false.
            return (bool)target.GetValue(HasValidationErrorsProperty);
        }

        /// <summary>
        /// Helper for setting HasValidationErrors property on <see cref="DependencyObject" />.
        /// </summary>
        /// <param name="target"><see cref="DependencyObject" /> to set HasValidationErrors property on.</param>
        /// <param name="value">HasValidationErrors property value.</param>
        public static void SetHasValidationErrors(DependencyObject target, bool value) {
            target.SetValue(HasValidationErrorsProperty, value);
        }

        /// <summary>
        /// <see cref="PropertyMetadata" />, <see cref="PropertyChangedCallback" /> for HasValidationErrors property.
        /// </summary>
        /// <param name="o"><see cref="DependencyObject" /> that the property is attached to.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs" /> that contains the event data.</param>
        private static void OnHasValidationErrorsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            ((LayoutControlViewModel)((FrameworkElement)o).DataContext).HasValidationError = (bool)e.NewValue;
        }
    }
}
