/*
 * Forwards pay, reversal, refund and end-of-day requests to a payment terminal chosen by an
 * optional instance name. Each call passes the request's cancellation token through and sends null
 * as the last receipt number. These actions do not turn a failed device result into an exception;
 * each one copies the success flag and message into the response body, so the client reads failure
 * from the payload.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PaymentTerminalsController(IDeviceManager deviceManager) : ControllerBase
    {
        private readonly IDeviceManager _deviceManager = deviceManager;

        [HttpPost("pay")]
        public async Task<PaymentResponse> Pay([FromBody] PayDto amount, string instanceName = null, CancellationToken cancellationToken = default)
        {
            var device = _deviceManager.GetPaymentTerminal(instanceName);
            var res = await device.Pay(amount.Amount, lastReceiptNumber: null, cancellationToken: cancellationToken);
            // When the result carries no data, an empty PaymentResponse is created so that
            // IsSuccessful and Message can still be returned. When Data exists, its own fields are
            // kept and only these two are overwritten.
            var response = res.Data ?? new PaymentResponse();
            response.IsSuccessful = res.IsSuccessful;
            response.Message = res.Message;
            return response;
        }

        [HttpPost("reversal")]
        public async Task<PaymentResponse> Reversal([FromBody] ReversalDto data, string instanceName = null, CancellationToken cancellationToken = default)
        {
            var device = _deviceManager.GetPaymentTerminal(instanceName);
            // The receipt number from the body is passed as the reversal target; no amount is
            // sent.
            var res = await device.Reversal(data.ReceiptNumber, lastReceiptNumber: null, cancellationToken: cancellationToken);
            var response = res.Data ?? new PaymentResponse();
            response.IsSuccessful = res.IsSuccessful;
            response.Message = res.Message;
            return response;
        }

        [HttpPost("refund")]
        public async Task<PaymentResponse> Refund([FromBody] PayDto data, string instanceName = null, CancellationToken cancellationToken = default)
        {
            var device = _deviceManager.GetPaymentTerminal(instanceName);
            var res = await device.Refund(data.Amount, lastReceiptNumber: null, cancellationToken: cancellationToken);
            var response = res.Data ?? new PaymentResponse();
            response.IsSuccessful = res.IsSuccessful;
            response.Message = res.Message;
            return response;
        }

        [HttpPost("endOfDay")]
        public async Task<PaymentTerminalResponse> EndOfDay(string instanceName = null, CancellationToken cancellationToken = default)
        {
            var device = _deviceManager.GetPaymentTerminal(instanceName);
            var res = await device.EndOfDay(lastReceiptNumber: null, cancellationToken: cancellationToken);
            // This merges the result the same way as the payment actions do, but into a
            // PaymentTerminalResponse.
            var response = res.Data ?? new PaymentTerminalResponse();
            response.IsSuccessful = res.IsSuccessful;
            response.Message = res.Message;
            return response;
        }
    }
}
