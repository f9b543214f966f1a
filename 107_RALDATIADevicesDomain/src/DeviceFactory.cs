using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Configuration;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;

namespace RALDATIA.Devices.Domain;

public class DeviceFactory : IDeviceFactory, IDisposable
{
    private CompositionContainer? _compositionContainer;
    private DirectoryCatalog? _directoryCatalog;

    private readonly IClassFactory _classFactory;

    [ImportMany(typeof(IDeviceType), AllowRecomposition = true)]
    protected List<IDeviceType>? DevicesTypes { get; set; }

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public DeviceFactory(IClassFactory classFactory)
    {
        _classFactory = classFactory;
    }


    public async Task<IDevice[]> BuildDevices(string filePath)
    {
        var configuration = ConfigurationReader.ReadConfiguration(filePath);
        var devices = new List<IDevice>();
        foreach (var deviceElement in configuration.Devices)
        {
            // Devices are created one at a time in configuration order; entries that yield null
            // are dropped.
            var device = await CreateDevice(deviceElement);
            if (device is not null) devices.Add(device);
        }

        return devices.ToArray();
    }

    public Guid GetDeviceIdByType(Type type)
    {
        // Composition runs lazily on the first lookup; a second null check covers composition that
        // fills no imports.
        if (DevicesTypes == null) Compose();
        if (DevicesTypes == null) return Guid.Empty;

        // First throws when no discovered plug-in maps this type, unlike GetDeviceTypeById, which
        // logs and returns null.
        return DevicesTypes.First(d => d.Type == type).Id;
    }

    public Type? GetDeviceTypeById(Guid id)
    {
        if (DevicesTypes == null) Compose();
        if (DevicesTypes == null) return null;
        var device = DevicesTypes.FirstOrDefault(d => d.Id == id);
        if (device == null) _logger.Error($"Not supported device ID: {id}");
        return device?.Type;
    }

    public async Task<IDevice?> CreateDevice(DeviceConfiguration deviceElement)
    {
        // Returns null instead of throwing for an unknown name, so a missing type becomes an error
        // device and the build goes on. A driver that the runtime does not resolve by name is
        // looked up among the MEF-discovered device types.
        var deviceType = Type.GetType(deviceElement.Type, false) ?? FindDeviceType(deviceElement.Type);

        if (deviceType is null)
        {
            var errorMessage = $"Unable to create instance of {deviceElement.Type}: TYPE NOT FOUND";
            _logger.Error(errorMessage);
            return CreateErrorDevice(deviceElement.Type, string.Empty, deviceElement.InstanceName, errorMessage);
        }

        object? deviceObject;
        try
        {
            deviceObject = _classFactory.Create(deviceType);
        }
        catch (Exception e)
        {
            _logger.Error($"Unable to create instance of {deviceElement.Type}: TYPE NOT FOUND - {e.Message}");
            return null;
        }

        // An object that is not an IDevice is left out rather than thrown.
        if (deviceObject is not IDevice device)
        {
            _logger.Error($"Unable to create instance of {deviceElement.Type}: Invalid device type - IDevice interface required");
            return null;
        }

        device.Id = deviceElement.Id;
        device.InstanceName = deviceElement.InstanceName;
        if (!device.SetConfig(deviceElement.Options))
        {
            return CreateErrorDevice(device.ModelName, device.ManufacturerName, deviceElement.InstanceName,
                $"Unable to configure {deviceElement.InstanceName} ({deviceElement.Type}): invalid options");
        }

        try
        {
            // A failed initialization leaves the device in its failed state; the reset loop retries it.
            await device.Initialize();
        }
        catch (Exception e)
        {
            return CreateErrorDevice(device.ModelName, device.ManufacturerName, deviceElement.InstanceName,
                $"Unable to initialize {deviceElement.InstanceName} ({deviceElement.Type}): {e.Message}");
        }

        return device;
    }

    /// <summary>
    /// Matches "Namespace.Class[, Assembly]" against the discovered device types.
    /// </summary>
    private Type? FindDeviceType(string typeName)
    {
        if (DevicesTypes == null) Compose();
        var fullName = typeName.Split(',')[0].Trim();
        return DevicesTypes?.Select(d => d.Type).FirstOrDefault(t => t.FullName == fullName);
    }

    private IDevice? CreateErrorDevice(string modelName, string manufacturerName, string instanceName, string message)
    {
        _logger.Log(LogLevel.Error, message);
        ErrorDevice device = new ErrorDevice(modelName, manufacturerName, message);
        device.InstanceName = instanceName;
        return device;
    }

    private void Compose()
    {
        // An aggregate catalog that combines multiple catalogs
        // Create the CompositionContainer with the parts in the catalog
        string? path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        Debug.Assert(path != null, nameof(path) + " != null");
        // Only assemblies matching RALDATIA*.dll beside the executing assembly are scanned for
        // IDeviceType exports.
        _directoryCatalog = new DirectoryCatalog(path, "RALDATIA*.dll");

        var catalog = new AggregateCatalog(_directoryCatalog);

        try
        {
            _compositionContainer = new CompositionContainer(catalog);

            //Fill the imports of this object
            _compositionContainer.ComposeParts(this);
        }
        catch (ReflectionTypeLoadException lex)
        {
            // Each loader failure is logged before rethrowing, since the outer exception alone
            // does not say which assembly or type failed to load.
            foreach (Exception ex in lex.LoaderExceptions)
            {
                _logger.Error(ex, "LoaderExceptions");
            }
            throw;
        }
    }
    #region Dispose Pattern
    public void Dispose()
    {
        // The container is disposed before the catalog it was built from.
        _compositionContainer?.Dispose();
        _directoryCatalog?.Dispose();
    }

    #endregion
}
