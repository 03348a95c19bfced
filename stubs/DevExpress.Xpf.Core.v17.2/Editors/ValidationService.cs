// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ValidationService. It draws nothing of its own;
// only the members that the parts call are here.

using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Marks containers of editors (IsValidationContainer) and tells, through HasValidationError on
    /// each container, whether any editor inside it failed its last validation.
    /// </summary>
    public static class ValidationService
    {
        public static readonly DependencyProperty IsValidationContainerProperty =
            DependencyProperty.RegisterAttached("IsValidationContainer", typeof(bool), typeof(ValidationService), new PropertyMetadata(false));

        private static readonly DependencyPropertyKey HasValidationErrorPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("HasValidationError", typeof(bool), typeof(ValidationService), new PropertyMetadata(false));

        public static readonly DependencyProperty HasValidationErrorProperty = HasValidationErrorPropertyKey.DependencyProperty;

        public static bool GetIsValidationContainer(DependencyObject element)
        {
            return (bool)element.GetValue(IsValidationContainerProperty);
        }

        public static void SetIsValidationContainer(DependencyObject element, bool value)
        {
            element.SetValue(IsValidationContainerProperty, value);
        }

        public static bool GetHasValidationError(DependencyObject element)
        {
            return (bool)element.GetValue(HasValidationErrorProperty);
        }

        internal static void OnEditorValidated(BaseEdit edit)
        {
            for (var parent = LogicalTreeHelper.GetParent(edit); parent != null; parent = LogicalTreeHelper.GetParent(parent))
            {
                if (GetIsValidationContainer(parent))
                {
                    parent.SetValue(HasValidationErrorPropertyKey, Descendants(parent).OfType<BaseEdit>().Any(e => e.HasError));
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<DependencyObject> Descendants(DependencyObject element)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
            {
                yield return child;

                foreach (var descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
