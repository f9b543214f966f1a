/*
 * Exports the reader through MEF as an IDeviceType, pairing a fixed Guid with the InterflexIf72
 * class.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.RfidReaders.InterflexIf72;

[Export(typeof(IDeviceType))]
public class InterflexIf72Type : IDeviceType
{
    public Guid Id => new("F92CB4A8-0A5B-4C34-9E00-535D98730001");

    public Type Type => typeof(InterflexIf72);
}
