using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.Common.Extensions
{
    /// <summary>
    /// The delay is not cancelled when the task wins, and a losing task keeps running and is never
    /// observed.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Wait for an awaited promise to complete but timeout if not within the timeout period.
        /// Execution will wait until the task is run to complete and will not cancel the task
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="task"></param>
        /// <param name="timeout"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static async Task<T> AwaitWithTimeout<T>(this Task<T> task, int timeout, CancellationToken cancellationToken, T defaultValue)
        {
            // Return task result if completed within timeout, otherwise return default result
            if (await Task.WhenAny(task, Task.Delay(timeout, cancellationToken)) == task)
            {
                // The task has already completed here, so Result does not block; a faulted task
                // rethrows wrapped in AggregateException.
                return task.Result;
            }

            // Cancelling the token ends the delay early, so cancellation also yields the default
            // value rather than throwing.
            return defaultValue;
        }
        
        /// <summary>
        /// Wait for an awaited promise to complete but timeout if not within the timeout period
        /// Execution will wait until the task is run to complete and will not cancel the task
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="task"></param>
        /// <param name="timeout"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static async Task<T> AwaitWithTimeout<T>(this Task<T> task, TimeSpan timeout, CancellationToken cancellationToken, T defaultValue)
        {
            // Return task result if completed within timeout, otherwise return default result
            if (await Task.WhenAny(task, Task.Delay(timeout, cancellationToken)) == task)
            {
                // Completed by now; Result only rethrows a fault, wrapped, and does not wait.
                return task.Result;
            }

            // Reached on timeout or token cancellation alike; the task itself is left running.
            return defaultValue;
        }
        
        /// <summary>
        /// Wait for an awaited promise to complete but timeout if not within the timeout period
        /// Execution will wait until the task is run to complete and will not cancel the task
        /// </summary>
        /// <param name="task"></param>
        /// <param name="timeout"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task<bool> AwaitWithTimeout(this Task task, TimeSpan timeout, CancellationToken cancellationToken)
        {
            // Return true if completed within timeout, otherwise return false
            if (await Task.WhenAny(task, Task.Delay(timeout, cancellationToken)) == task)
            {
                // True also when the task faulted or was cancelled, since only completion is
                // checked.
                return true;
            }

            // False on timeout and on token cancellation, which cannot be told apart by the
            // caller.
            return false;
        }
    }
}
