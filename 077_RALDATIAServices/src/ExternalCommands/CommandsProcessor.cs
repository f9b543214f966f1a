/*
 * Dispatches a command object by its runtime type. A device command goes to the device found by
 * functional class and instance name, and a plugin command goes to the plugin found by name. A
 * missing target is logged and yields the default result. Exceptions thrown while handling are
 * logged and rethrown, and unmatched command types throw InvalidOperationException.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Services.ExternalCommands.Commands;
using NLog;
using System;
using System.Threading.Tasks;

namespace RALDATIA.Services.ExternalCommands
{
	public class CommandsProcessor
	{
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private readonly IDeviceManager _deviceManager;
		private readonly IPluginsSearcher _pluginsSearcher;
		public CommandsProcessor(IDeviceManager deviceManager, IPluginsSearcher pluginsSearcher)
		{
			_deviceManager = deviceManager;
			_pluginsSearcher = pluginsSearcher;

		}

		/// <summary>
		/// This overload fixes T to string, so only ProcessInDevice&lt;string&gt; reaches the
		/// device branch. Device commands with other data types fall through to
		/// InvalidOperationException.
		/// </summary>
		public async Task Process(object command)
		{
			await this.Process<string, object>(command);
		}



		public async Task<TResult> Process<T, TResult>(object command)
		{
			try
			{
				// The pattern matches only the exact closed generic type, so T must equal the
				// command's data type argument.
				if (command is ProcessInDevice<T> processInDevice)
				{
					var device = _deviceManager.FindDevice(processInDevice.DeviceFunctionalClass,
						processInDevice.InstanceName);

					if (device == null)
					{
						_logger.Error($"Device type '{processInDevice.DeviceFunctionalClass.ToString()}', " +
										$"name '{processInDevice.InstanceName}' not found");
						return default(TResult);
					}
					else
					{
						return await device.ProcessCommand<T, TResult>(processInDevice.CommandName,
											processInDevice.CommandData);
					}

				}

				if (command is ProcessInPlugin processInPlugin)
				{
					var plugin = _pluginsSearcher.FindPlugin(processInPlugin.PluginName);
					if (plugin == null)
					{
						_logger.Error($"Plugin with name name '{processInPlugin.PluginName}' not found");
						return default(TResult);
					}
					else
					{
						await plugin.ProcessCommand(processInPlugin.CommandName, processInPlugin.CommandData);
						// Plugin commands produce no value, so callers get default(TResult) here,
						// for example null when TResult is object.
						return default(TResult);
					}

				}
			}
			catch (Exception e)
			{
				// The exception is logged and then rethrown with its original stack trace.
				_logger.Error(e, $"Error processing command. Message: {e.Message}");
				throw;
			}

			// Reached for unrecognised command types, so callers see InvalidOperationException.
			throw new InvalidOperationException($"Command is not supported");
		}



	}
}
