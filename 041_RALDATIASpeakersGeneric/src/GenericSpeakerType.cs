/*
 * Exports GenericSpeakerType through MEF as an IDeviceType, pairing one fixed Guid with the
 * GenericSpeaker class for discovery.
 */
using System;
using RALDATIA.Devices.Shared.Interfaces;
using System.ComponentModel.Composition;

namespace RALDATIA.Speakers.Generic
{
    [Export(typeof(IDeviceType))]
    public class GenericSpeakerType : IDeviceType
    {
        public Guid Id => new Guid("86BE225D-E28E-4B2A-AD4E-832949477DF6");
        public Type Type => typeof(GenericSpeaker);
    }
}
