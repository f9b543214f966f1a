/*
 * Holds one device log entry: device id, message text, category, and an optional time.
 */
using System;
using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
	public class DeviceLogItem
	{
		public Guid DeviceId { get; set; }
		public string Message { get; set; }
		public LogType LogType { get; set; }
		public DateTime? LogTime { get; set; }
	}
}
