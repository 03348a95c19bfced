// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.UI.Interactivity.Behavior. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>A behavior: something attached to an element (AssociatedObject) through Interaction.Behaviors.</summary>
    public abstract class Behavior : DependencyObject
    {
        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
