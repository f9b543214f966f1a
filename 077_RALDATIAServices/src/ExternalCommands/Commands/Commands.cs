/*
 * Command messages: one targets a device by functional class and instance name with typed data,
 * the other a plugin by name with string data.
 */
using RALDATIA.Devices.Shared;

namespace RALDATIA.Services.ExternalCommands.Commands
{
	public class ProcessInDevice<T>
	{
		public DeviceFunctionalClass DeviceFunctionalClass { get; set; }
		public string InstanceName { get; set; } = "";
		public string CommandName { get; set; } = "";
		public T CommandData { get; set; }
	}

	public class ProcessInPlugin
	{
		public string PluginName { get; set; } = "";
		public string CommandName { get; set; } = "";
		public string CommandData { get; set; }
	}
}
