using System.Windows;
using System.Windows.Media;

namespace Sellaza.BaseLibWpf
{
    public static class TreeHelper
    {
        /// <summary>
        /// The nearest element of type T above the given one in the visual tree (the element itself
        /// counts), or null.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            while (current != null)
            {
                if (current is T found)
                    return found;
                current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
