using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace RALDATIA.UI.Common
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// All visual descendants of the given type, depth first.
        /// </summary>
        public static IEnumerable<T> GetChildsOfType<T>(this DependencyObject parent) where T : class
        {
            if (parent == null)
            {
                yield break;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typed)
                {
                    yield return typed;
                }

                foreach (var descendant in GetChildsOfType<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
