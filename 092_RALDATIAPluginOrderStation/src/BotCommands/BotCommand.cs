/*
 * Base for the bot's device commands: each concrete command is built by its own static Create,
 * takes ContextId from the request payload, and reports its outcome from Run as message text.
 * RunDeviceCommand is the shared path that device-calling commands use for a payments call.
 */
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using GalraNo.Common.Models.Errors;
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public abstract class BotCommand : IBotCommand
{
	#region Protected methods

	public abstract Task<string> Run(CancellationToken cancellationToken);

	protected BotCommand()
	{
	}

	protected BotCommand(string contextId)
	{
		this.ContextId = contextId;
	}

	/// <summary>
	/// Failures whose code is DeviceNotFound, or whose message mentions PaymentTerminal, are
	/// replaced by a plain DeviceOperationResult with localized not-found text. Any other result is
	/// returned as received, so callers can still cast it to its typed form.
	/// </summary>
	protected async Task<DeviceOperationResult> RunDeviceCommand(Func<Task<DeviceOperationResult>> func)
	{
		DeviceOperationResult res = await DeviceBase<object>.PerformCompleteOperationSafe(async () => await func());
		if (!res.IsSuccessful)
		{
			if (res.Code == ErrorConstants.Common.DeviceNotFound.GetCode())
			{
				string details = res.Message.Contains(nameof(ErrorConstants.PaymentTerminal)) ? Localization.Command_Error_TerminalDeviceNotFound : Localization.Command_Error_PrinterDeviceNotFound;
				return new DeviceOperationResult(false, details);
			}
			if (res.Message != null && res.Message.Contains(nameof(ErrorConstants.PaymentTerminal)))
			{
				string details = Localization.Command_Error_TerminalDeviceNotFound;
				return new DeviceOperationResult(false, details);
			}
		}
		return res;
	}

	#endregion

	#region Public properties

	public string ContextId { get; protected set; }

	public static string TransferName => throw new NotSupportedException();

	#endregion

	#region Public methods

	public static IBotCommand Create(IUnityContainer container, string data)
	{
		throw new NotSupportedException();
	}

	#endregion
}
