// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.UI.Interactivity.Interaction. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>Gives an element its collection of behaviors (made when first asked for).</summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            var behaviors = (BehaviorCollection)element.GetValue(BehaviorsProperty);

            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(element);
                element.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }
}
