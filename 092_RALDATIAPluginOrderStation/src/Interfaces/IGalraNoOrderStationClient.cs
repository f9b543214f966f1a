/*
 * Declares the remote calls the station needs: reading terminal state, creating a text report for
 * a terminal and optional location, and reading or updating a terminal's last receipt number.
 */
using GalraNo.OrderManagement.Abstractions.Models;

namespace RALDATIA.Plugin.OrderStation.Interfaces;

public interface IGalraNoOrderStationClient
{
	Task<StationHardware> GetTerminalState(CancellationToken cancellationToken);

	Task CreateReport(string terminalId, Guid? locationId, string text, CancellationToken cancellationToken);

	Task<LastReceiptNumberDto> GetLastReceiptNumber(string terminalId, CancellationToken cancellationToken);

	Task UpdateLastReceiptNumber(string terminalId, long lastReceiptNumber, CancellationToken cancellationToken);
}
