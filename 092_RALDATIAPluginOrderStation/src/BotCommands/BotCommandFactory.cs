/*
 * Maps a command name to a command class and builds it by reflection. Names come from each listed
 * type's static TransferName, lowercased into a dictionary built on first use, and the matching
 * type's static Create receives the container and the raw payload.
 */
using System.Reflection;
using Unity;

namespace RALDATIA.Plugin.OrderStation.BotCommands;

public static class BotCommandFactory
{
	/// <summary>
	/// Every type here must declare its own public static TransferName and Create, because these
	/// reflection lookups don't include statics inherited from BotCommand.
	/// </summary>
	private static readonly Type[] CommandsTypes = [
			typeof(BotCommandPay),
		typeof(BotCommandReversal),
		typeof(BotCommandRefund),
		typeof(BotCommandEndOfDay),
		typeof(BotCommandAbort),
		typeof(BotCommandPrint)
		];

	public static IBotCommand Create(IUnityContainer container, string command, string data)
	{
		Init();
		// Lookup is case-insensitive, so "PAY" and "pay" both find BotCommandPay. Names that
		// aren't found go to BotCommandUnknown.
		bool res = _commands!.TryGetValue(command.ToLower(), out Type? type);
		if (!res)
		{
			return BotCommandUnknown.Create(container, data);
		}

		MethodInfo? method = type!.GetMethod(nameof(IBotCommand.Create), BindingFlags.Static | BindingFlags.Public);
		System.Diagnostics.Debug.Assert(method != null, "method != null");
		object?[]? parameters = new object[] { container, data };
		return (IBotCommand)method.Invoke(null, parameters)!;
	}

	private static void Init()
	{
		if (_commands == null)
		{
			_commands = new Dictionary<string, Type>();
			foreach (Type commandType in CommandsTypes)
			{
				PropertyInfo? commandNameProperty = commandType.GetProperty(nameof(IBotCommand.TransferName), BindingFlags.Static | BindingFlags.Public);
				System.Diagnostics.Debug.Assert(commandNameProperty != null, "commandNameProperty != null");
				string? commandName = (string?)commandNameProperty.GetValue(null);
				System.Diagnostics.Debug.Assert(commandName != null, "commandName != null");
				// Two types whose names differ only by case would make Add throw.
				_commands.Add(commandName.ToLower(), commandType);
			}
		}
	}

	private static Dictionary<string, Type>? _commands;
}
