/*
 * Registers the serial-port RFID reader with the device type catalog through a MEF export,
 * identified by a fixed Guid and its implementing type.
 */
using System;
using System.ComponentModel.Composition;
using System.Xml.Serialization;
using RALDATIA.Common;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using PubSub;

namespace RALDATIA.Devices.Common.Devices
{
    [Export(typeof(IDeviceType))]
    public class ComPortRfidReaderType : IDeviceType
    {
        public Guid Id => new Guid("F92CB4A8-0A5B-4C34-9E00-535D987345DD");

        public Type Type => typeof(ComPortRfidReader);
    }
}
