/*
 * Exports GenericCamera through MEF as an IDeviceType identified by a fixed Guid.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Cameras.Generic
{
    [Export(typeof(IDeviceType))]
    public class GenericCameraType : IDeviceType
    {
        public Guid Id => new ("B05D194F-220A-4C42-B059-E834F5C0D918");
        
        public Type Type => typeof(GenericCamera);
    }
}
