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
        // device and the build goes on.
        var deviceType = Type.GetType(deviceElement.TypeName, false);

        if (deviceType is null)
        {
            var errorMessage = $"Unable to create instance of {deviceElement.TypeName}: TYPE NOT FOUND";
            _logger.Error(errorMessage);
            return CreateErrorDevice(deviceElement.ModelName, deviceElement.ManufacturerName, deviceElement.InstanceName, errorMessage);
        }

        // Create instance of IHost<T>
        var hostType = typeof(IHost<>);

        // Closes IHost<> over the configured type; a generic argument that breaks the interface's
        // constraints makes MakeGenericType throw, which this method lets escape.
        var constructed = hostType.MakeGenericType(deviceType);
        var instance = Activator.CreateInstance(constructed, null);

        switch (instance)
        {
            case null:
                _logger.Error($"Unable to create instance for {deviceElement.TypeName}: CHANNEL NOT FOUND OR FAILED TO CREATE");
                return null;
            // An IHost instance supplies the type to build in place of the configured one; any
            // other non-null instance keeps the configured type.
            case IHost host:
                deviceType = host.GetDeviceType();
                break;
        }

        object? deviceObject;
        try
        {
            deviceObject = _classFactory.CreateInstance(deviceType);
        }
        catch (Exception e)
        {
            _logger.Error($"Unable to create instance of {deviceElement.TypeName}: TYPE NOT FOUND - {e.Message}");
            return null;
        }

        // An object that is not an IDevice yields a failure result, whose Module is presumably
        // unset, so such an entry is left out rather than thrown.
        var generalResult = deviceObject switch
        {
            IDevice d => await d.ApplyConfigurationAsync(deviceElement),
            _ => new DeviceOperationResult
            {
                Success = false,
                ErrorMessage = "Invalid device type - IDevice interface required",
                ErrorCode = DeviceErrorCodes.InvalidDeviceType
            }
        };

        return generalResult.Module;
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
