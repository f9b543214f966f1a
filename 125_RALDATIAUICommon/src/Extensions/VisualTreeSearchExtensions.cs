using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace RALDATIA.UI.Common
{
    /// <summary>
    /// The agent's names for walking the visual tree (its content-history list).
    /// </summary>
    public static class VisualTreeSearchExtensions
    {
        /// <summary>
        /// Every descendant of type T, depth first (<see cref="VisualTreeExtensions.GetChildsOfType{T}"/>).
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : class
        {
            return parent.GetChildsOfType<T>();
        }

        /// <summary>
        /// The nearest ancestor of type T, or null.
        /// </summary>
        public static T FindVisualAncestor<T>(this DependencyObject child) where T : class
        {
            var parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && parent is not T)
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }
    }
}
