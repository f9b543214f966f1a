// Stand-in for Calrefen.FullPage, the device API of Calrefen's full page document readers (a plain
// stand-in: one reader that is plugged in as soon as someone listens, with a passport lying on it).
using System.Drawing;
using Calrefen.ID;

namespace Calrefen.FullPage;

public enum PlugState
{
    DISCONNECTED,
    CONNECTED
}

public class PlugEventArgs : EventArgs
{
    public PlugEventArgs(PlugState state) => State = state;

    public PlugState State { get; }
}

public class OcrEventArgs : EventArgs
{
    public OcrEventArgs(string data) => Data = data;

    public string Data { get; }
}

[Flags]
public enum ScanLightFlags
{
    UNKNOWN = 0,
    SCANNING_MRZ_AUTO_FOCUS_ON = 1,
    SCANNING_MRZ_AVERAGING = 2
}

public enum ScanResolution
{
    UNKNOWN = 0,
    LOW = 1,
    HIGH = 2
}

[Flags]
public enum ScanFlags
{
    UNKNOWN = 0,
    SEARCHING_LIGHT_ON = 256
}

public enum ImageClipping
{
    NONE,
    AUTO_ADAPTIVE
}

public enum ImageOptimize
{
    NONE,
    KEEP_15_DPI
}

public class ScanSettings
{
    public ScanLightFlags Infrared { get; set; }
    public ScanLightFlags Visible { get; set; }
    public ScanLightFlags Ultraviolet { get; set; }
    public ScanResolution Resolution { get; set; }
    public ScanFlags Flags { get; set; }
}

public class ApiInfo
{
    public string DllVersion { get; init; }
}

public class PsaException : Exception
{
    public PsaException(string message) : base(message)
    {
    }
}

public static class Api
{
    /// <summary>The ICAO 9303 specimen passport: the MRZ the reader reads.</summary>
    private const string Mrz = "P<UTOERIKSSON<<ANNA<MARIA<<<<<<<<<<<<<<<<<<<\rL898902C36UTO7408122F1204159ZE184226B<<<<<10";

    private static EventHandler<PlugEventArgs> _onDevicePlugged;
    private static bool _connected;
    private static bool _scanned;

    /// <summary>The reader reports itself plugged in to each new listener as it subscribes.</summary>
    public static event EventHandler<PlugEventArgs> OnDevicePlugged
    {
        add
        {
            _onDevicePlugged += value;
            value(null, new PlugEventArgs(PlugState.CONNECTED));
        }
        remove => _onDevicePlugged -= value;
    }

    public static event EventHandler OnDocumentPresent;
    public static event EventHandler OnDocumentRemove;
    public static event EventHandler<OcrEventArgs> OnOcr;

    public static ApiInfo GetApiInfo() => new() { DllVersion = "stand-in 1.0" };

    public static bool IsDeviceConnected() => _connected;

    public static void ConnectToDevice()
    {
        _connected = true;
        OnDocumentPresent?.Invoke(null, EventArgs.Empty);
    }

    public static void DisconnectFromDevice()
    {
        CheckConnected();
        _connected = false;
    }

    public static void SetScanSettings(ScanSettings settings)
    {
        CheckConnected();
        ArgumentNullException.ThrowIfNull(settings);
    }

    public static bool IsDocumentPresent() => _connected;

    public static void Scan()
    {
        CheckConnected();
        _scanned = true;
        OnOcr?.Invoke(null, new OcrEventArgs(Mrz));
    }

    /// <summary>The document lies still: no movement.</summary>
    public static int EstimateDocumentMotion(LightSource light)
    {
        CheckScanned();
        return 0;
    }

    /// <summary>A blank page of the document's size (125 x 88 mm at 15 dots per mm).</summary>
    public static Image GetImage(LightSource light, ImageClipping clipping, ImageOptimize optimize)
    {
        CheckScanned();
        return new Bitmap(1875, 1320);
    }

    public static string GetOcrPc()
    {
        CheckScanned();
        return Mrz;
    }

    public static bool CheckB900Ink()
    {
        CheckScanned();
        return true;
    }

    public static bool CheckUvDullness()
    {
        CheckScanned();
        return true;
    }

    private static void CheckConnected()
    {
        if (!_connected)
        {
            throw new PsaException("Device not connected");
        }
    }

    private static void CheckScanned()
    {
        CheckConnected();
        if (!_scanned)
        {
            throw new PsaException("No scanned document");
        }
    }
}
