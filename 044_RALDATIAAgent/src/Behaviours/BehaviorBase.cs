using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace RALDATIA.Agent.Behaviours;

/// <summary>
/// Behaviour that sets itself up once its element is loaded and cleans up when the element is
/// unloaded or the behaviour is detached, whichever comes first.
/// </summary>
public abstract class BehaviorBase<T> : Behavior<T> where T : FrameworkElement
{
    private bool _isSetup;
    private bool _isHookedUp;

    protected override void OnAttached()
    {
        base.OnAttached();
        HookupBehavior();
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        UnHookupBehavior();
    }

    private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
    {
        Setup();
    }

    private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
    {
        CleanUp();
    }

    protected abstract void OnSetup();

    protected abstract void OnCleanup();

    private void HookupBehavior()
    {
        if (_isHookedUp)
            return;

        _isHookedUp = true;
        AssociatedObject.Loaded += OnAssociatedObjectLoaded;
        AssociatedObject.Unloaded += OnAssociatedObjectUnloaded;
        if (AssociatedObject.IsLoaded)
            Setup();
    }

    private void UnHookupBehavior()
    {
        if (!_isHookedUp)
            return;

        _isHookedUp = false;
        AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
        AssociatedObject.Unloaded -= OnAssociatedObjectUnloaded;
        CleanUp();
    }

    private void Setup()
    {
        if (_isSetup)
            return;

        _isSetup = true;
        OnSetup();
    }

    private void CleanUp()
    {
        if (!_isSetup)
            return;

        _isSetup = false;
        OnCleanup();
    }
}
