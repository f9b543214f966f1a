using System.ComponentModel.Composition;
using System.Reflection;
using RALDATIA.Agent.Shared.BaseClasses;
using RALDATIA.Agent.Shared.Interfaces;
using Unity;

namespace RALDATIA.Plugin.ServicesTest;

[Export(typeof(IPluginInfo))]
public class ServicesTestPluginType : PluginInfoBase
{
    public override Type Type => typeof(ServicesTestPlugin);
    public override Assembly ControllersAssembly => null;

    public override void Register(IUnityContainer container)
    {
        container.RegisterInstance(new ServicesTestLog());
    }
}

/// <summary>What the plug-in was asked to do, in order.</summary>
public class ServicesTestLog : List<string>
{
}

public class ServicesTestPlugin(ServicesTestLog log) : IPlugin
{
    public string Name => "ServicesTest";

    public IReadOnlyList<string> Log => log;

    public void Run() => log.Add("run");

    public void Stop() => log.Add("stop");

    public Task ProcessCommand(string command, string data)
    {
        log.Add($"{command}:{data}");
        return Task.CompletedTask;
    }
}
