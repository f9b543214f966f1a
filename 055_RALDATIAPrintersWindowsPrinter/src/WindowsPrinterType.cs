/*
 * Exports WindowsPrinter to MEF composition as an IDeviceType, pairing the class with a fixed Guid
 * identifier.
 */
using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.Printers.WindowsPrinter;

[Export(typeof(IDeviceType))]
public class WindowsPrinterType : IDeviceType
{
    public Guid Id => new("7CDF7011-4CB9-401D-B2AD-3E2415EB858B");

    public Type Type => typeof(WindowsPrinter);
}
