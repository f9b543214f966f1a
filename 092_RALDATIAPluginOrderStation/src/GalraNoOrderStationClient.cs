/*
 * Wraps HTTP calls to the order-management service. Each method builds a path on the base class's
 * GalraNoClient from a controller name plus fixed segments, then sends or reads JSON through
 * Flurl. The constructor resolves the base URL once and passes it to the base class together with
 * the communication data and failed-request services. The class keeps no fields of its own beyond
 * constants, so the methods do not depend on each other or on call order.
 */
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Plugin.OrderStation.Interfaces;
using Flurl.Http;
using System;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.OrderManagement.Abstractions.Models;

namespace RALDATIA.Plugin.OrderStation
{
    public class GalraNoOrderStationClient : GalraNoBaseClient, IGalraNoOrderStationClient
    {
        /// <summary>
        /// Public so other code can read or set the same settings key that the constructor hands to
        /// the URL helper.
        /// </summary>
        public const string OrderManagementUrlKey = "GalraNoClient.OrderManagementUrl";

        private const string StationsController = "Stations";
        private const string ReportsController = "Reports";
        private const string PaymentTerminalsController = "PaymentTerminals";

        /// <summary>
        /// Base URL comes from the "GalraNoClient.OrderManagementUrl" setting, with
        /// "order-management" passed as the fallback name.
        /// </summary>
        public GalraNoOrderStationClient(GalraNoUrlHelper galraNoUrlHelper,
            ICommunicationDataProvider communicationDataProvider,
            IFailedRequestsService failedRequestsService) : base(
            galraNoUrlHelper.GetUrl(OrderManagementUrlKey, "order-management"),
            communicationDataProvider, failedRequestsService)
        {
        }

        public async Task<StationHardware> GetTerminalState(CancellationToken cancellationToken)
        {
            // Sends GET Stations/terminalHardware and deserializes the JSON body into
            // StationHardware, passing the cancellation token through to the request.
            return await GalraNoClient.Request(StationsController, "terminalHardware")
                .GetJsonAsync<StationHardware>(cancellationToken: cancellationToken);
        }

        public async Task CreateReport(string terminalId, Guid? locationId, string text, CancellationToken cancellationToken)
        {
            var payload = new CreateReportDto()
            {
                TerminalId = terminalId,
                LocationId = locationId,
                Text = text,
            };
            
            // POSTs the report as JSON to Reports and never reads the response body.
            await GalraNoClient.Request(ReportsController).PostJsonAsync(payload, cancellationToken: cancellationToken);
        }

        public async Task<LastReceiptNumberDto> GetLastReceiptNumber(string terminalId, CancellationToken cancellationToken)
        {
            // The terminal id becomes a path segment, so terminal T1 reads
            // PaymentTerminals/string-id/T1/last-receipt-number.
            return await GalraNoClient.Request(PaymentTerminalsController, "string-id", terminalId, "last-receipt-number")
                .GetJsonAsync<LastReceiptNumberDto>(cancellationToken: cancellationToken);
        }

        public async Task UpdateLastReceiptNumber(string terminalId, long lastReceiptNumber, CancellationToken cancellationToken)
        {
            // Uses the same path as the read, wrapping the number in a LastReceiptNumberDto and
            // sending it with PUT, so reads and writes address one resource.
            await GalraNoClient.Request(PaymentTerminalsController, "string-id", terminalId, "last-receipt-number")
                .PutJsonAsync(new LastReceiptNumberDto() { LastReceiptNumber = lastReceiptNumber }, cancellationToken: cancellationToken);
        }
    }
}
