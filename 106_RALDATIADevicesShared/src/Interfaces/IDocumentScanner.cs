using RALDATIA.Devices.Shared.Models;

namespace RALDATIA.Devices.Shared.Interfaces;

public interface IDocumentScanner : IDevice
{
	bool DocumentPresented { get; }

	Task<ScannedDocumentDto> Scan();
}
