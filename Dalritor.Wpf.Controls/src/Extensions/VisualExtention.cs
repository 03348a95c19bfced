/*
 * Helpers for walking the WPF element tree: two upward searches that start at the given element
 * itself, a lazy depth-first search for descendants of a type, and an ancestor-or-self test. Each
 * returns null, nothing or false for a null start.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.Extensions
{
    public static class VisualExtention
    {
        /// <summary>
        /// Climbs visual parents until it reaches a T, the root or the layer limit; the node where
        /// it stops is returned only if it is a T. Example: with limit 1 and a non-T start, the
        /// result is the parent if that is a T, else null.
        /// </summary>
        public static T GetAncestor<T>(this Visual descendant, uint? maxTreeLayersToSearch = null) where T : DependencyObject
        {
            if (descendant == null)
                return null;

            DependencyObject current = descendant;
            int level = 0;

            while (true)
            {
                if (maxTreeLayersToSearch != null && level >= maxTreeLayersToSearch)
                    break;

                if (current == null || (current is T))
                    break;

                current = VisualTreeHelper.GetParent(current);
                level++;
            }

            return current as T;
        }

        public static DependencyObject GetAncestor(this DependencyObject descendant,
            System.Func<DependencyObject, bool> searchFunc)
        {
            if (descendant == null)
            {
                return null;
            }

            var parent = descendant;
            while (true)
            {
                if (parent == null || searchFunc(parent))
                    break;

                // Content elements such as text runs have no visual parent, so their content
                // parent is used, or the logical parent for framework content elements.
                if (parent is System.Windows.ContentElement contentelement)
                {
                    var parentContent = System.Windows.ContentOperations.GetParent(contentelement);
                    if (parentContent == null && contentelement is FrameworkContentElement fcelement)
                    {
                        parentContent = fcelement.Parent;
                    }

                    parent = parentContent;
                }
                else
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
            }

            return parent;
        }

        /// <summary>
        /// Pre-order over visual children: a match is yielded before its own matching descendants,
        /// and depObj itself is never yielded.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject depObj) where T : DependencyObject
        {
            if (depObj == null)
            {
                yield break;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                var child = VisualTreeHelper.GetChild(depObj, i);
                if (child is T)
                {
                    yield return (T)child;
                }

                foreach (var childOfChild in child.FindVisualChildren<T>())
                {
                    yield return childOfChild;
                }
            }
        }
        
        /// <summary>
        /// 判断在UI视图树上，某个控件是否是某个控件的父级或者相等
        /// <param name="parent">父级控件</param>
        /// <param name="child">子级控件</param>
        /// <returns>是否父级控件</returns>
        /// </summary>
        public static bool IsParentOfOrEqual(this DependencyObject parent,DependencyObject child)
        {
            if (parent != null && child != null)
            {
                var currentVisual = child;
                // Walks up visual parents from child; the result is true when parent is met,
                // including when child is parent itself, and false at the root.
                while (currentVisual != null && !object.Equals(currentVisual, parent))
                {
                    currentVisual = VisualTreeHelper.GetParent(currentVisual);
                }
                return object.Equals(currentVisual, parent);
            }

            return false;    
        }
    }
}
