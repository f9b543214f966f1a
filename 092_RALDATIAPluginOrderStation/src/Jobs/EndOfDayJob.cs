/*
 * Quartz job that runs the payments manager's end-of-day step. It passes null as the first
 * argument and the job's cancellation token as the second.
 */
using RALDATIA.Plugin.OrderStation.Interfaces;
using System;
using System.Threading.Tasks;
using NLog;
using Quartz;

namespace RALDATIA.Plugin.OrderStation.Jobs;

public class EndOfDayJob : IJob
{
    readonly IPaymentsManager _paymentsManager;

    readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public EndOfDayJob(
        IPaymentsManager paymentsManager)
    {
        _paymentsManager = paymentsManager;
    }

    public async Task Execute(IJobExecutionContext context)
    {
        try
        {
            await _paymentsManager.EndOfDay(null, context.CancellationToken);
        }
        catch(Exception ex)
        {
            // The exception is logged and swallowed, so Quartz sees the run as completed and the
            // failure shows up only in the log.
            _logger.Error(ex, $"Error executing {nameof(EndOfDayJob)}. Message: {ex.Message}");
        }
    }
}
