using RALDATIA.Phones.CaptureDtmf;
using Xunit;

namespace RALDATIA.Devices.Tests;

public class CaptureDtmfTests
{
    private static short[] Tone(double low, double high, int milliseconds) =>
        Enumerable.Range(0, milliseconds * 8)
            .Select(i => (short)(6000 * (Math.Sin(2 * Math.PI * low * i / 8000) + Math.Sin(2 * Math.PI * high * i / 8000))))
            .ToArray();

    [Fact]
    public void KeysAreReportedOncePerPress_AndSingleTonesOrSilenceAreNot()
    {
        var capture = new CaptureDtmf();
        var keys = new List<byte>();
        capture.EventReceived += keys.Add;
        // No sound card here: the capture device fails to open, the detector still runs.
        capture.StartCapture();

        capture.ProcessSamples(Tone(852, 1209, 120));   // 7
        capture.ProcessSamples(Tone(0, 0, 60));
        capture.ProcessSamples(Tone(852, 1209, 120));   // 7 again, after a pause
        capture.ProcessSamples(Tone(941, 1477, 120));   // #
        capture.ProcessSamples(Tone(852, 852, 120));    // one frequency only
        capture.StopCapture();
        capture.ProcessSamples(Tone(697, 1209, 120));   // 1, after capture stopped

        Assert.Equal(new byte[] { 7, 7, 11 }, keys);
    }
}
