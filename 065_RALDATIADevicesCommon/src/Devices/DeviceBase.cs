/*
 * Base for devices: holds their options, state and messages, and runs initialize, check and
 * release through shared error handling. Options come from XML or a string via SetConfig and start
 * as a new T. Initialize and Check run the subclass's InitializeImplementation or CheckInt, turn a
 * DeviceOperationException into its result, and map the outcome onto State. Success gives
 * Operational, a WithoutComplaint failure gives Offline, and any other failure gives Degraded.
 * TryInitialize adds a release step first and turns any exception into a failed result.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Linq;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Common.Configuration;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using GalraNo.Common.Models.Errors;
using NLog;

namespace RALDATIA.Devices.Common.Devices;

public abstract class DeviceBase<T> : ObservableObject, IDevice where T : new()
{
    protected const string AlreadyInitialized = "Already initialized";

    #region Fields

    private DeviceState _deviceState;

    private string _stateMessage;

    private string _stateDebugMessage;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    #endregion

    #region Properties

    public abstract DeviceFunctionalClass FunctionalClass { get; }

    public abstract string ModelName { get; }

    public abstract string ManufacturerName { get; }

    public Guid Id { get; set; }

    public string InstanceName { get; set; }

    object IDevice.Options => Options;

    protected T Options { get; private set; } = new T();


    public DeviceState State
    {
        get => _deviceState;
        // The callback clears both messages when State is set. This is why SetState assigns its
        // messages only after assigning the state.
        protected set => SetProperty(ref _deviceState, value, () =>
        {
            StateMessage = null;
            StateDebugMessage = null;
        });
    }

    /// <summary>
    /// The same pair that IsInitialized accepts. Each read builds a new array.
    /// </summary>
    public static DeviceState[] GoodStates => [DeviceState.Operational, DeviceState.SuccessfullyInitialized];

    public string StateMessage
    {
        get => _stateMessage;
        protected set => SetProperty(ref _stateMessage, value);
    }


    public string StateDebugMessage
    {
        get => _stateDebugMessage;
        protected set => SetProperty(ref _stateDebugMessage, value);
    }


    /// <summary>
    /// A null message keeps whatever StateMessage holds after the state assignment, while the debug
    /// message is always overwritten, null included.
    /// </summary>
    protected void SetState(DeviceState state, string message = null, string debugMessage = null)
    {
        State = state;

        if (message != null)
        {
            StateMessage = message;
        }

        StateDebugMessage = debugMessage;
    }

    protected virtual bool ConfigIsRequired => false;

    /// <summary>
    /// The operation a busy device is running; set with the three-argument SetState.
    /// </summary>
    public DeviceOperationState OperationState { get; private set; }

    /// <summary>
    /// OperationState is stored before the state. No debug message is passed, so StateDebugMessage
    /// is cleared.
    /// </summary>
    protected void SetState(DeviceState state, string message, DeviceOperationState operationState)
    {
        OperationState = operationState;
        SetState(state, message);
    }

    /// <summary>
    /// Raised when a device operation finishes, with the operation, its data and its result.
    /// </summary>
    public event Action<IDevice, DeviceOperationState, string, DeviceOperationResult> OperationCompleted;

    protected void RaiseCompleted(DeviceOperationState operationState, string data, DeviceOperationResult result)
    {
        OperationCompleted?.Invoke(this, operationState, data, result);
    }

    protected virtual bool CanPrintImage() => false;

    /// <summary>
    /// Reinitialization by DeviceManager is logged at Info unless a device asks for Debug.
    /// </summary>
    public virtual bool LogReinitializationAsDebug => false;

    #endregion

    #region IDevice Members

    /// <summary>
    /// A null config is accepted and keeps the current Options unless ConfigIsRequired.
    /// Deserialization errors are logged and reported as false.
    /// </summary>
    public bool SetConfig(XElement config)
    {
        if (config != null)
        {
            try
            {
                Options = ConfigurationReader.Deserialize<T>(config);
            }
            catch (Exception e)
            {
                _logger.Fatal(e, "Error set configuration");
                return false;
            }
        }
        else if (ConfigIsRequired)
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Same rules as the XElement overload, except that deserialization exceptions are not caught
    /// here and reach the caller.
    /// </summary>
    public bool SetConfig(string config)
    {
        if (!string.IsNullOrEmpty(config))
        {
            Options = ConfigurationReader.Deserialize<T>(config);
        }
        else if (ConfigIsRequired)
        {
            return false;
        }

        return true;
    }


    
    public XElement GetConfig()
    {
        return Options != null
            ? XmlSerializator.SerializeToXElement(Options)
            : null;
    }


    public string GetConfigString()
    {
        return Options != null
            ? XmlSerializator.Serialize(Options)
            : null;
    }
    
    public virtual async Task<DeviceOperationResult> Initialize()
    {
        // Options starts as a new T, so this fails only when a SetConfig call left Options null.
        if (ConfigIsRequired && Options == null)
        {
            return new DeviceOperationResult(false, "Device options must be set");
        }

        // Only Operational short-circuits. A SuccessfullyInitialized device runs
        // InitializeImplementation again.
        if (State == DeviceState.Operational)
        {
            return new DeviceOperationResult(true, AlreadyInitialized);
        }

        // Exceptions other than DeviceOperationException are logged and rethrown, so Initialize
        // itself can throw.
        var res = await PerformOperationSafe(InitializeImplementation);

        if (res.IsSuccessful)
        {
            State = DeviceState.Operational;
        }
        else
        {
            // Example: a failure with reason WithoutComplaint sets Offline, sets StateMessage to
            // "Device initialization error", and puts the result's message in StateDebugMessage.
            SetState(
                res.FailReason == DeviceOperationFailReason.WithoutComplaint
                    ? DeviceState.Offline
                    : DeviceState.Degraded
                , "Device initialization error",
                res.Message);
        }

        return res;
    }

    /// <summary>
    /// Used by DeviceManager's reset loop: a device that requires release is released first, and
    /// exceptions come back as a failed result.
    /// </summary>
    public virtual async Task<DeviceOperationResult> TryInitialize()
    {
        try
        {
            // Release runs first for a device in RequireRelease. The base Release sets
            // Disconnected, so the following Initialize is not short-circuited.
            if (State == DeviceState.RequireRelease)
            {
                await Release();
            }

            return await Initialize();
        }
        catch (Exception e)
        {
            _logger.Error(e, "Device initialization error");
            return new DeviceOperationResult(false, e.Message);
        }
    }

    protected virtual Task<DeviceOperationResult> InitializeImplementation()
    {
        return Task.FromResult(new DeviceOperationResult(true));
    }

    public virtual async Task<DeviceOperationResult> Check()
    {
        var oldState = State;

        var result = await PerformOperationSafe(CheckInt);

        // Read after CheckInt, which may itself change State, so the extra notification below
        // compares against the state the check left behind.
        var currentState = State;

        if (result.IsSuccessful)
        {
            State = DeviceState.Operational;
        }
        else
        {
            var state = result.FailReason == DeviceOperationFailReason.WithoutComplaint
                ? DeviceState.Offline
                : DeviceState.Degraded;

            // Unlike Initialize, the result message becomes StateMessage here and the debug
            // message is cleared.
            SetState(state, result.Message);
        }

        if (currentState != State)
        {
            OnPropertyChanged(nameof(State));
        }

        return result;
    }

    protected abstract Task<DeviceOperationResult> CheckInt();


    public virtual Task<DeviceOperationResult> Release()
    {
        State = DeviceState.Disconnected; 
        
        return Task.FromResult(new DeviceOperationResult(true));
    }

    public virtual void ProcessCommand(string command, string data)
    {
    }

    /// <summary>
    /// Only string data is forwarded to the untyped overload, and any other type is ignored. Unless
    /// overridden, the result is always default(TResult).
    /// </summary>
    public virtual Task<TResult> ProcessCommand<TData, TResult>(string command, TData data)
    {
        if (typeof(TData) == typeof(string))
        {
            ProcessCommand(command, data as string);
        }

        return Task.FromResult<TResult>(default);
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Used by Initialize and Check. A DeviceOperationException becomes the result it carries, and
    /// any other exception is logged and rethrown.
    /// </summary>
    private async Task<DeviceOperationResult> PerformOperationSafe(Func<Task<DeviceOperationResult>> operation)
    {
        try
        {
            return await operation();
        }
        catch (DeviceOperationException e)
        {
            return e.DeviceOperationResult;
        }
        catch (Exception e)
        {
            _logger.Error(e);
            throw;
        }
    }

    /// <summary>
    /// Public variant for callers that need a result in every case, since any exception becomes a
    /// failed result. A DeviceNotFoundException also gets the DeviceNotFound error code and names
    /// the missing functional class.
    /// </summary>
    public static async Task<DeviceOperationResult> PerformCompleteOperationSafe(
        Func<Task<DeviceOperationResult>> operation)
    {
        try
        {
            return await operation();
        }
        catch (DeviceOperationException e)
        {
            return e.DeviceOperationResult;
        }
        catch (DeviceNotFoundException e)
        {
            return new DeviceOperationResult(
                false,
                $"Device '{e.DeviceFunctionalClass}' not found.",
                ErrorConstants.Common.DeviceNotFound.GetCode());
        }
        catch (Exception e)
        {
            return new DeviceOperationResult(false, e.Message);
        }
    }
    
    /// <summary>
    /// Typed twin of the method above. On failure the value is default, and a
    /// DeviceOperationException's result is wrapped together with it.
    /// </summary>
    protected static async Task<DeviceOperationResult<TResult>> PerformCompleteOperationSafe<TResult>(
        Func<Task<DeviceOperationResult<TResult>>> operation)
    {
        try
        {
            return await operation();
        }
        catch (DeviceOperationException e)
        {
            return new DeviceOperationResult<TResult>(default!, e.DeviceOperationResult);
        }
        catch (DeviceNotFoundException e)
        {
            return new DeviceOperationResult<TResult>(
                default!,
                false,
                $"Device '{e.DeviceFunctionalClass}' not found.",
                ErrorConstants.Common.DeviceNotFound.GetCode());
        }
        catch (Exception e)
        {
            return new DeviceOperationResult<TResult>(false, e.Message);
        }
    }
    
    /// <summary>
    /// Passes IsInitialized's result to DeviceOperationException.ThrowIfNotSuccessful when the
    /// state is neither Operational nor SuccessfullyInitialized.
    /// </summary>
    protected void ThrowIfNotInitialized() => 
        DeviceOperationException.ThrowIfNotSuccessful(IsInitialized());

    protected virtual DeviceOperationResult IsInitialized()
    {
        if (!State.In(DeviceState.Operational, DeviceState.SuccessfullyInitialized))
        {
            return new DeviceOperationResult(false, "Device is not initialized");
        }

        return new DeviceOperationResult(true);
    }

    #endregion

    protected DeviceBase()
    {
    }
}

/// <summary>
/// Non-generic base for devices without typed options; Options is then a plain object.
/// </summary>
public abstract class DeviceBase : DeviceBase<object>
{
}
