using RALDATIA.Common;
using System;

namespace RALDATIA.Integrations.Evolis
{
    /// <summary>
    /// Settings of the connection with an Evolis printer, comes from <see cref="IEvolisDeviceOptions"/>.
    /// </summary>
    public class EvolisConnectionSettings
    {
        /// <summary>
        /// <b>true</b> - the connection is opened on the first operation and is held for all others;
        ///         it is closed after <see cref="EvolisDevice"/> is closed.
        /// <b>false</b> - the connection is opened and closed for every operation.
        /// </summary>
        public bool KeepConnectionAlive { get; private init; } = true;

        /// <summary>
        /// The delay before the first reconnect after the printer is lost, in milliseconds.
        /// </summary>
        public int ReconnectInitialDelayMs { get; private init; } = 5000;

        /// <summary>
        /// The doubling reconnect delay is capped by this value, in milliseconds.
        /// </summary>
        public int ReconnectMaxDelayMs { get; private init; } = 60000;

        /// <summary>
        /// How long a handler waits for the access to the connection, in milliseconds.
        /// </summary>
        public int OperationLockTimeoutMs { get; private init; } = 3000;

        /// <summary>
        /// How long a check waits for the access to the connection, in milliseconds.
        /// </summary>
        public int CheckLockTimeoutMs { get; private init; } = 10000;

        /// <summary>
        /// How many "Off" readings of the printer state are needed to reopen the connection.
        /// </summary>
        public int OffStateThreshold { get; private init; } = 3;

        /// <summary>
        /// How often a tray selection is tried.
        /// </summary>
        public int TrayRetryCount { get; private init; } = 3;

        /// <summary>
        /// The delay between the tray selection attempts, in milliseconds.
        /// </summary>
        public int TrayRetryDelayMs { get; private init; } = 200;

        /// <summary>
        /// How long the last connection of a printer waits for an operation before it is closed.
        /// <see cref="IEvolisDeviceOptions"/> has no option for it.
        /// </summary>
        public int CloseWaitMs { get; private init; } = 5000;

        /// <summary>
        /// Doubles the delay per failure, up to the cap. With defaults 5000 and 60000: failure 1
        /// gives 5000, 2 gives 10000, 3 gives 20000, 4 gives 40000, and 5 or more gives 60000.
        /// </summary>
        public int NextReconnectDelayMs(int failureCount)
        {
            // A zero or negative setting would keep the delay at zero, so the initial delay is at
            // least 1 ms.
            var initial = Math.Max(ReconnectInitialDelayMs, 1);
            // A cap below the initial delay is raised to it, so the cap never shortens the first
            // delay.
            var max = Math.Max(ReconnectMaxDelayMs, initial);

            if (failureCount <= 1)
            {
                return initial;
            }

            // The shift is done in long and limited to 20 doublings, so large failure counts
            // cannot overflow int.
            var delay = (long)initial << Math.Min(failureCount - 1, 20);
            return (int)Math.Min(delay, max);
        }

        public static EvolisConnectionSettings From(IEvolisDeviceOptions options)
        {
            if (options == null)
            {
                // Null options give the property defaults.
                return new EvolisConnectionSettings();
            }

            // Each option is raised to a minimum, so values of zero or below cannot turn off waits
            // or retries. The tray retry delay may be 0. CloseWaitMs always keeps its default.
            return new EvolisConnectionSettings
            {
                KeepConnectionAlive = options.KeepConnectionAlive,
                ReconnectInitialDelayMs = AtLeast(options.ReconnectInitialDelayMs, 1000),
                ReconnectMaxDelayMs = AtLeast(options.ReconnectMaxDelayMs, 1000),
                OperationLockTimeoutMs = AtLeast(options.OperationLockTimeoutMs, 100),
                CheckLockTimeoutMs = AtLeast(options.CheckLockTimeoutMs, 100),
                OffStateThreshold = AtLeast(options.OffStateThreshold, 1),
                TrayRetryCount = AtLeast(options.TrayRetryCount, 1),
                TrayRetryDelayMs = AtLeast(options.TrayRetryDelayMs, 0)
            };
        }

        private static int AtLeast(int value, int minimum) => Math.Max(value, minimum);
    }
}
