/*
 * Exports the WebRtc phone to MEF as an IDeviceType, pairing its type with a fixed identifier.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Phones.WebRTC
{

    [Export(typeof(IDeviceType))]
    public class WebRtcType : IDeviceType
    {
        public Guid Id
        {
            // Each read parses the Guid again, but the value is always the same.
            get { return new Guid("04FADDCC-5D63-44FD-852E-30B124D7507C"); }
        }
        public Type Type
        {
            get { return typeof(WebRtc); }
        }
    }
}
