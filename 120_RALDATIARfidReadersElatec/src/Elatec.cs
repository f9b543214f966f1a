/*
 * Picks, from the serial ports the ComPortRfidReader base passes in, those whose description
 * contains the fixed caption, and supplies the name strings and a not-found message built from
 * that same caption.
 */
using System.Linq;
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.RfidReaders.Elatec;

public class Elatec : ComPortRfidReader
{
    const string DeviceCaption = "Serial RFID Device";
    public override string ManufacturerName => "Elatec";

    public override string ModelName => "Generic";

    protected override ComPortInfo[] ProcessComPortInfos(ComPortInfo[] infos)
    {
        // Ports with a null description are skipped, and the caption match is case-sensitive.
        var portInfos = infos.Where(i => i.Description != null && i.Description.Contains(DeviceCaption)).ToList();

        // filter com ports
        return portInfos.ToArray();
    }

    protected override string DeviceNotFoundComment { get; } = "Device with caption '" + DeviceCaption + "' not found. Check if drivers are installed (https://www.elatec-rfid.com/support-center/downloads/twn4-devpack-installation/)";
}
