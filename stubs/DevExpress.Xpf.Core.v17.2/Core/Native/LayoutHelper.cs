// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.Native.LayoutHelper. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    /// <summary>Searches the visual and logical trees.</summary>
    public static class LayoutHelper
    {
        /// <summary>The nearest ancestor of the type, along visual parents (logical ones where there is no visual parent).</summary>
        public static T FindParentObject<T>(DependencyObject child) where T : class
        {
            for (var current = GetParent(child); current != null; current = GetParent(current))
            {
                var found = current as T;

                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>The element itself or its nearest ancestor of the type, along logical parents, or visual ones when useLogicalTree is false; the search stops at stopSearchNode.</summary>
        public static T FindLayoutOrVisualParentObject<T>(DependencyObject child, bool useLogicalTree, DependencyObject stopSearchNode) where T : class
        {
            for (var current = child; current != null && current != stopSearchNode; current = useLogicalTree ? LogicalTreeHelper.GetParent(current) ?? GetVisualParent(current) : GetParent(current))
            {
                var found = current as T;

                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>The first element of the visual tree under root (root included) that the predicate accepts.</summary>
        public static FrameworkElement FindElement(FrameworkElement root, Func<FrameworkElement, bool> predicate)
        {
            if (root == null)
            {
                return null;
            }

            if (predicate(root))
            {
                return root;
            }

            var count = VisualTreeHelper.GetChildrenCount(root);

            for (var i = 0; i < count; i++)
            {
                var found = FindElement(VisualTreeHelper.GetChild(root, i) as FrameworkElement, predicate);

                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public static FrameworkElement FindElementByName(FrameworkElement root, string name)
        {
            return FindElement(root, element => element.Name == name);
        }

        public static FrameworkElement FindElementByType(FrameworkElement root, Type type)
        {
            return FindElement(root, element => type.IsInstanceOfType(element));
        }

        private static DependencyObject GetVisualParent(DependencyObject element)
        {
            return element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            return GetVisualParent(element) ?? LogicalTreeHelper.GetParent(element);
        }
    }
}
