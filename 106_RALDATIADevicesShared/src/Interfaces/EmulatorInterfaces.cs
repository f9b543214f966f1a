using System.Windows.Input;

namespace RALDATIA.Devices.Shared.Interfaces;

/// <summary>
/// Emulator drivers mark themselves with these so the agent can show their controls and route
/// emulation calls to them.
/// </summary>
public interface IBarcodeScannerEmulator
{
	string ReadCode { get; set; }

	ICommand Read { get; }
}

public interface IRfidReaderEmulator
{
	void SetCode(string code);
}

public interface IInputOutputEmulator
{
	bool LastOutputChannel0 { get; }
}

public interface IWeighingTerminalEmulator
{
}

public interface ICardCollectorEmulator
{
}

public interface ICardDispenserEmulator
{
}

public interface IPageScannerEmulator
{
}

public interface IDocumentScannerEmulator
{
}

public interface ILicensePlateRecognitionEmulator
{
}

public interface IPrinterEmulator
{
}
