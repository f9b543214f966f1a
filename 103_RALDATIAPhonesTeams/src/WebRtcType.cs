/*
 * Exports, via MEF, a device type that maps a fixed Guid to the Teams phone class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Phones.Teams
{
    [Export(typeof(IDeviceType))]
    public class WebRtcType : IDeviceType
    {
        public Guid Id => new Guid("39571D6E-B108-4CC4-9048-388697B3A321");

        public Type Type => typeof(Teams);
    }
}
