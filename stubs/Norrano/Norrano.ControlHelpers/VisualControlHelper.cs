// Stand-in for the maker's framework (Norrano.ControlHelpers): finds controls of a type in an element's visual tree.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Norrano.ControlHelpers
{
    public static class VisualControlHelper
    {
        // The first descendant of the type (depth first); null when there is none.
        public static T GetVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            List<T> children = GetVisualChildCollection<T>(parent);
            return children.Count == 0 ? null : children[0];
        }

        // Every descendant of the type, depth first.
        public static List<T> GetVisualChildCollection<T>(DependencyObject parent) where T : DependencyObject
        {
            List<T> children = new List<T>();
            if (parent != null)
            {
                Collect(parent, children);
            }
            return children;
        }

        private static void Collect<T>(DependencyObject parent, List<T> children) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    children.Add((T)child);
                }
                Collect(child, children);
            }
        }
    }
}
