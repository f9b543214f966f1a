// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package (not served here): Behavior<T> and the Interaction.Behaviors
// attached collection. Plain stand-in: a behaviour attaches to the element whose collection it is added to.
using System.Collections.ObjectModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior : DependencyObject
    {
        internal abstract void Attach(DependencyObject associatedObject);

        internal abstract void Detach();
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        internal override void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }

        internal override void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }
    }

    public class BehaviorCollection : ObservableCollection<Behavior>
    {
        private readonly DependencyObject _owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached("ShadowBehaviors",
            typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }
}
