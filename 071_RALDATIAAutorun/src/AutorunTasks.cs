/*
 * Manages scheduled tasks that start a player and a watchdog executable at user logon.
 * CreateOrUpdate and UpdateIfNecessary both go through CreateTaskOrEnableTriggers, which leaves a
 * task whose description marks it custom in place and only switches its triggers, and otherwise
 * deletes it and rebuilds it through CreateTask. The registration description holds the version
 * stamp that decides both whether a task is custom and whether it is current. Player tasks under
 * the old names serve as fallbacks and are moved to the new names unless custom. Every lookup runs
 * through FindTask on the shared TaskService.Instance root folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32.TaskScheduler;
using Task = Microsoft.Win32.TaskScheduler.Task;

namespace RALDATIA.Autorun
{
    public static class AutorunTasks
    {
        /// <summary>
        /// The old player name is only read as a fallback, or kept when that task is custom; new
        /// player tasks get the current name.
        /// </summary>
        public const string PlayerTaskNameOld = "NEXT.player_autorun";
        public const string PlayerTaskName = "evberia.player_autorun";

        public const string WatchdogTaskNameOld = "NEXT.watchdog_autorun";
        public const string WatchdogTaskName = "evberia.watchdog_autorun";

        /// <summary>
        /// Matches descriptions such as "Version: custom" or "version custom", in any letter case;
        /// a hand-edited task with such a description is not replaced.
        /// </summary>
        private static readonly Regex CustomTasksVersionRegex = new Regex(
            @"Version\s*:?\s*custom",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);
        
        public const string TasksVersion = "5.59.0.0";

        // SDDL access rights to make task manageable by any admin/user
        // It allows admins and local system account full access to the task, all users and anon authentificated users can read task 
        private const string TaskVisibilitySddl = "D:(A;;FA;;;BA)(A;;FA;;;SY)(A;;GRGX;;;BU)(A;;GRGX;;;AU)";

        /// <summary>
        /// Autorun counts as on only if the player task, under the new name or else the old one,
        /// has at least one enabled logon trigger; a missing task gives false.
        /// </summary>
        public static bool IsAutoRunEnabled()
        {
            var player = FindTask(PlayerTaskName) ?? FindTask(PlayerTaskNameOld);
            return player != null && player.Definition.Triggers.Any(x => x is LogonTrigger && x.Enabled);
        }

        // Create new players task schedulers.
        // playerExePath - path to main player executable or null, player task will be skipped.
        // watchdogExePath - path to watchdog.exe or null (if not supported), watchdog task will be skipped.
        // enabled - true to create tasks with enabled logon triggers.
        // log - optional writer for diagnostic messages.
        public static void CreateOrUpdate(
            string playerExePath,
            string watchdogExePath,
            bool enabled,
            Action<string> log = null)
        {
            // Main player task
            if (string.IsNullOrEmpty(playerExePath))
                log?.Invoke("No player executable given, skip task 'evberia.player_autorun'.");
            else
            {
                // The old task is looked up only when no task exists under the new name, so if
                // both exist the old one is left alone.
                var oldPlayer = FindTask(PlayerTaskName) == null ? FindTask(PlayerTaskNameOld) : null;
                // A custom old task keeps its old name and only has its triggers switched; a
                // non-custom one is deleted so it can be recreated under the new name.
                if (oldPlayer != null && IsCustomTask(oldPlayer))
                    CreateTaskOrEnableTriggers(PlayerTaskNameOld, playerExePath, true, false, enabled, log);
                else
                {
                    if (oldPlayer != null)
                        DeleteTask(PlayerTaskNameOld);
                    CreateTaskOrEnableTriggers(PlayerTaskName, playerExePath, true, false, enabled, log);
                }
            }

            // Watchdog task
            if (string.IsNullOrEmpty(watchdogExePath))
                log?.Invoke("No watchdog executable given, skip task 'evberia.watchdog_autorun'.");
            else
            {
                // The watchdog is passed repeat=true, so its logon trigger repeats every ten
                // minutes; it is always run at the highest level.
                CreateTaskOrEnableTriggers(WatchdogTaskName, watchdogExePath, true, true, enabled, log);
            }
        }

        public static bool RunPlayer()
        {
            return RunTask(PlayerTaskName);
        }

        public static void RunWatchdog()
        {
            RunTask(WatchdogTaskName);
        }

        /// <summary>
        /// Returns false when no task has that name; otherwise it starts the task and returns true
        /// without waiting for it.
        /// </summary>
        public static bool RunTask(string taskName)
        {
            var task = FindTask(taskName);
            if (task == null)
                return false;

            task.Run();
            return true;
        }

        /// <summary>
        /// Matches on the task name alone against RootFolder.AllTasks and returns the first match,
        /// or null.
        /// </summary>
        private static Task FindTask(string taskName)
        {
            return TaskService.Instance.RootFolder.AllTasks.FirstOrDefault(i => i.Name == taskName);
        }

        private static void CreateTaskOrEnableTriggers(
            string taskName,
            string exePath,
            bool asAdmin,
            bool repeat,
            bool enabled, 
            Action<string> log)
        {
            var task = FindTask(taskName);
            if (task != null)
            {
                // An existing non-custom task is deleted and rebuilt rather than edited, so its
                // action, principal and settings all come from CreateTask.
                if (IsCustomTask(task))
                {
                    // Keep existing custom task as is and only switch its triggers on/off
                    log?.Invoke($"Task '{taskName}' is marked as custom, keep its parameters as is, only switch triggers to enabled={enabled}.");
                    SetTaskTriggersEnabled(task, enabled, log);
                    return;
                }
                // Replace owned task with a new one
                DeleteTask(taskName);
            }
            CreateTask(taskName, exePath, asAdmin, repeat, enabled, log);
        }

        private static bool IsCustomTask(Task task)
        {
            // The null-conditional makes a null task count as not custom, which UpdateIfNecessary
            // relies on when no watchdog task exists.
            var version = task?.Definition.RegistrationInfo.Description;
            return !string.IsNullOrWhiteSpace(version) && CustomTasksVersionRegex.IsMatch(version);
        }

        private static bool IsTasksVersionActual(Task task)
        {
            var version = task?.Definition.RegistrationInfo.Description;
            return !string.IsNullOrEmpty(version) && version.Contains(TasksVersion);
        }

        private static void SetTaskTriggersEnabled(Task task, bool enabled, Action<string> log)
        {
            try
            {
                var triggers = task.Definition.Triggers;
                // Returns before RegisterChanges when every trigger already has the wanted state,
                // so an unchanged task is not written back; a task with no triggers also returns
                // here.
                if (triggers.All(x => x.Enabled == enabled))
                    return;
                for (var i = 0; i < triggers.Count; i++)
                    triggers[i].Enabled = enabled;
                task.RegisterChanges();
            }
            catch (Exception exc)
            {
                log?.Invoke($"Error switch triggers of task '{task.Name}': {exc}");
            }
        }

        private static void CreateTask(
            string taskName,
            string exePath,
            bool asAdmin,
            bool repeat,
            bool enabled, 
            Action<string> log)
        {
            try
            {
                // The executable's folder becomes the working directory, so relative paths used by
                // the program resolve beside it.
                var dir = Path.GetDirectoryName(exePath);
                var task = TaskService.Instance.AddTask(
                    taskName,
                    CreateLogonTrigger(repeat, enabled),
                    new ExecAction(exePath, "", dir),
                    null,
                    null,
                    TaskLogonType.InteractiveToken,
                    $"Version: {TasksVersion}");
                if (asAdmin)
                    task.Definition.Principal.RunLevel = TaskRunLevel.Highest;
                task.Definition.Principal.LogonType = TaskLogonType.InteractiveToken;
                // A zero limit means the task is never stopped for running too long; the battery
                // settings below keep it starting and running on laptops.
                task.Definition.Settings.ExecutionTimeLimit = TimeSpan.Zero;
                task.Definition.Settings.StopIfGoingOnBatteries = false;
                task.Definition.Settings.DisallowStartIfOnBatteries = false;
                
                // The definition is registered again under the built-in Users group so the task
                // runs for whichever user logs on.
                var updatedTask = TaskService.Instance.RootFolder.RegisterTaskDefinition(
                    taskName,
                    task.Definition,
                    TaskCreation.CreateOrUpdate,
                    @"S-1-5-32-545",  // SID of Builtin/User
                    null,
                    TaskLogonType.Group,
                    null);
                
                // Replaces the task's access rules with TaskVisibilitySddl after registration; any
                // failure here is caught and logged like other creation errors.
                updatedTask.SetSecurityDescriptorSddlForm(TaskVisibilitySddl);
                
                log?.Invoke($"Task '{taskName}' created for '{exePath}' (version: {TasksVersion}, enabled={enabled}).");
            }
            catch (Exception exc)
            {
                log?.Invoke($"Error create task '{taskName}': {exc}");
            }
        }
        
        public static void UpdateIfNecessary(string playerExePath, string watchdogExePath, Action<string> log = null)
        {
            try
            {
                var player = FindTask(PlayerTaskName);
                if (player == null)
                {
                    // Only migrate tasks that already exist: do not create new ones on start-up
                    player = FindTask(PlayerTaskNameOld);
                    if (player == null)
                        return;
                }
                // The watchdog may be missing; it is then null, and the checks below treat it as
                // neither custom nor current.
                var watchdog = FindTask(WatchdogTaskName) ?? FindTask(WatchdogTaskNameOld);
                
                var isCustomTask = IsCustomTask(player);
                // A custom player is never rebuilt; a non-custom one is rebuilt whenever its
                // description lacks the current version.
                var playerUpdate = !isCustomTask && !IsTasksVersionActual(player);
                // The watchdog is rebuilt along with the player, or, when the player is custom, on
                // its own if it is out of date. Example: custom player and no watchdog gives false
                // && ... for playerUpdate, then !false && (false || true && !false) = true, so a
                // watchdog is created.
                var watchdogUpdate = 
                    !IsCustomTask(watchdog) && 
                    (playerUpdate || isCustomTask && !IsTasksVersionActual(watchdog));
                if (!playerUpdate && !watchdogUpdate)
                {
                    if (isCustomTask)
                        log?.Invoke($"Autorun tasks are marked as custom, keep them as is (tasks version: {TasksVersion}).");
                    return;
                }

                // The enabled state is read before deletion, since IsAutoRunEnabled needs the
                // player task to still exist.
                var enabled = IsAutoRunEnabled();
                if (playerUpdate)
                    DeleteTask(player.Name);
                if (watchdogUpdate && watchdog != null)
                    DeleteTask(watchdog.Name);

                // A deleted task is only recreated when a path is given, so an empty path leaves
                // the player without an autorun task.
                if (playerUpdate && !string.IsNullOrEmpty(playerExePath))
                    CreateTaskOrEnableTriggers(PlayerTaskName, playerExePath, true, false, enabled, log);
                if (watchdogUpdate && !string.IsNullOrEmpty(watchdogExePath))
                    CreateTaskOrEnableTriggers(WatchdogTaskName, watchdogExePath, true, true, enabled, log);
            }
            catch (Exception exc)
            {
                // Any scheduler error, often missing rights, ends the whole update; tasks already
                // deleted by then are not restored.
                log?.Invoke($"Error update task scheduler tasks: {exc}. "+
                    "Try to run application with administrator permissions to fix it.");
            }
        }

        private static LogonTrigger CreateLogonTrigger(bool repeat, bool enabled)
        {
            // Starts the program 30 seconds after logon.
            var trigger = new LogonTrigger {Delay = TimeSpan.FromSeconds(30)};
            // With repeat, the task reruns every ten minutes; a zero duration means the repetition
            // does not end.
            if (repeat)
                trigger.Repetition = new RepetitionPattern(TimeSpan.FromMinutes(10), TimeSpan.Zero, false);
            trigger.Enabled = enabled;
            return trigger;
        }

        public static void DeleteTask(string taskName)
        {
            // Checking first means a missing name is a no-op, even though the delete call itself
            // is told to throw when the task does not exist.
            if (FindTask(taskName) != null)
                TaskService.Instance.RootFolder.DeleteTask(taskName, exceptionOnNotExists: true);
        }
    }
}
