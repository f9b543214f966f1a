using System.Reflection;

namespace RALDATIA.Plugins.Tests;

/// <summary>
/// An implementation of any interface: property getters answer from <see cref="Values"/> by
/// property name, everything else returns the default value.
/// </summary>
public class Fake<T> : DispatchProxy where T : class
{
    public Dictionary<string, object> Values { get; } = new();

    public static T Create(Action<Dictionary<string, object>> setup)
    {
        var proxy = DispatchProxy.Create<T, Fake<T>>();
        setup(((Fake<T>)(object)proxy).Values);
        return proxy;
    }

    protected override object Invoke(MethodInfo targetMethod, object[] args)
    {
        var name = targetMethod.Name.StartsWith("get_") ? targetMethod.Name[4..] : targetMethod.Name;
        if (Values.TryGetValue(name, out var value))
            return value is Delegate d && !targetMethod.ReturnType.IsInstanceOfType(value) ? d.DynamicInvoke(args) : value;
        var type = targetMethod.ReturnType;
        return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
    }
}
