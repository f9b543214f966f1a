using System;
using System.ComponentModel.Composition;
using RALDATIA.Devices.Shared.Interfaces;

namespace RALDATIA.InputOutput.Emulator
{
    /// <summary>
    /// The class defines type of input/output emulator.
    /// </summary>
    [Export(typeof(IDeviceType))]
    public class InputOutputEmulatorType : IDeviceType
    {
        /// <summary>
        /// Plugin must to govern Id guid by itself! ([Guid("00000000-40B7-4EF3-9743-EBD80FD01513")]) == fully hardcoded attribute
        /// </summary>
        public Guid Id => new Guid("00000000-7B62-48BB-A09A-6A00FB1C0020");

        /// <summary>
        /// Class type
        /// </summary>
        public Type Type => typeof(InputOutputEmulator);
    }
}
