/*
 * Routes NLog events to SendLogsService. A custom target renders each event with its layout, maps
 * the NLog level to a LogType and hands both to the service held in a static property. NlogHelper
 * installs that target in the current configuration, replacing any target of the same name and
 * reusing the level range of the rule that fed it. It must run after LogManager.Configuration
 * exists, and until the static service is set, events that reach the target are dropped.
 */
using RALDATIA.Services.Implementations;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using NLog;
using NLog.Config;
using NLog.Targets;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RALDATIA.Services.Nlog
{
    [Target("NGTarget")]
    public class GalraNoTarget : TargetWithLayout
    {
        /// <summary>
        /// Shared by every instance of the target; CreateLoggerForPlatform sets it.
        /// </summary>
        public static SendLogsService SendLogsService { get; set; }

        protected override void Write(LogEventInfo logEvent)
        {
            if (SendLogsService == null)
                return;

            string message = this.Layout.Render(logEvent);

            // Levels map one step down: Fatal and Error become FATAL_ERROR, and Warn becomes
            // ERROR. A level that matches none of these keeps LogType's default.
            LogType logType = default;
            if (logEvent.Level == LogLevel.Fatal || logEvent.Level == LogLevel.Error)
                logType = LogType.FATAL_ERROR;
            else if(logEvent.Level == LogLevel.Warn)
                logType = LogType.ERROR;
            else if(logEvent.Level == LogLevel.Info)
                logType = LogType.INFO;
            else if(logEvent.Level == LogLevel.Debug)
                logType = LogType.DEBUG;
            else if(logEvent.Level == LogLevel.Trace)
                logType = LogType.TRACE;

            // check for custom log event
            DeviceLogEventId? logEventId = null;
            // An event with a DeviceLogEventId property overrides the level mapping and is sent as
            // DEVICE_LOG_EVENT together with that id.
            if (logEvent.HasProperties && logEvent.Properties.TryGetValue("DeviceLogEventId", out object logEventIdValue) && logEventIdValue is DeviceLogEventId value1)
            {
                logEventId = value1;
                logType = LogType.DEVICE_LOG_EVENT;
            }

            SendLogsService.AddLogItem(logType, message, logEventId);
        }
    }

    public static class NlogHelper
    {
        public static GalraNoTarget CreateLoggerForPlatform(SendLogsService sendLogsService)
        {
            GalraNoTarget.SendLogsService = sendLogsService;
            var nLogTarget = new GalraNoTarget
            {
                Name = "NGTarget",
                Layout = "[${logger}] ${message} ${onexception:${exception:format=shortType,message:maxInnerExceptionLevel=5:innerFormat=shortType,message}}"
            };
            
            // get already configured logging rule
            Debug.Assert(LogManager.Configuration != null, "LogManager.Configuration != null");
            // The rule has to be found before the old target is taken out below, because the
            // search goes by that target's name.
            LoggingRule ruleToCopy = LogManager.Configuration.LoggingRules.FirstOrDefault(r => r.Targets.Any(t => t.Name == nLogTarget.Name));

            LogManager.Configuration.RemoveTarget("NGTarget");
            if (ruleToCopy is object)
            {
                foreach (Target oldTarget in ruleToCopy.Targets.Where(t => t.Name == "NGTarget").ToList())
                    ruleToCopy.Targets.Remove(oldTarget);
                // A rule left with no targets is dropped; the rule added below takes its place.
                if (ruleToCopy.Targets.Count == 0)
                    LogManager.Configuration.LoggingRules.Remove(ruleToCopy);
            }

            LogManager.Configuration.AddTarget(nLogTarget);
            // The new rule covers all loggers and uses the old rule's lowest and highest levels,
            // or Trace to Fatal when no such rule existed.
            LogManager.Configuration.AddRule(ruleToCopy is null ? LogLevel.Trace : ruleToCopy.Levels.Min(), ruleToCopy is null ? LogLevel.Fatal : ruleToCopy.Levels.Max(), nLogTarget, "*");
            // Makes loggers that already exist pick up the new target and rule.
            LogManager.ReconfigExistingLoggers();
            return nLogTarget;
        }
    }
}
