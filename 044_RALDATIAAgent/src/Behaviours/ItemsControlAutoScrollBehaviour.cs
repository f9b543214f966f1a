/*
 * Keeps an ItemsControl scrolled to its last item. Once attached, it listens to the control's item
 * collection and, on each change while AutoScroll is true, scrolls the control's first visual
 * child to the bottom. OnSetup and OnCleanup add and remove the same handler.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RALDATIA.Agent.Behaviours;

public class ItemsControlAutoScrollBehaviour : BehaviorBase<ItemsControl>
{
    public bool AutoScroll
    {
        get { return (bool)GetValue(AutoScrollProperty); }
        set { SetValue(AutoScrollProperty, value); }
    }

    public static readonly DependencyProperty AutoScrollProperty =
      DependencyProperty.Register("AutoScroll", typeof(bool), typeof(ItemsControlAutoScrollBehaviour));

    protected override void OnSetup()
    {
        ((INotifyCollectionChanged)AssociatedObject.Items).CollectionChanged += OnCollectionChanged;
    }

    protected override void OnCleanup()
    {
        ((INotifyCollectionChanged)AssociatedObject.Items).CollectionChanged -= OnCollectionChanged;
    }

    private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // The child count is zero until the template is applied, and the cast expects the
        // template's root to be a ScrollViewer.
        if (AutoScroll && VisualTreeHelper.GetChildrenCount(AssociatedObject) > 0)
        {
            var scrollViewer = (ScrollViewer)VisualTreeHelper.GetChild(AssociatedObject, 0);
            scrollViewer.ScrollToBottom();
        }
    }
}
