using System.IO;
using System.Threading.Tasks;
using System.Windows;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Services.Helpers;
using NLog;

namespace RALDATIA.Agent.Services;

/// <summary>
/// Captures all screens, keeps the capture as the last screenshot and uploads it to the platform.
/// </summary>
public class ScreenShotService : IScreenShotService
{
    private const int JpegQuality = 85;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private readonly IDeviceManagementClient _deviceManagementClient;
    private readonly IDeviceInfoProvider _deviceInfoProvider;

    public ScreenShotService(IDeviceManagementClient deviceManagementClient, IDeviceInfoProvider deviceInfoProvider)
    {
        _deviceManagementClient = deviceManagementClient;
        _deviceInfoProvider = deviceInfoProvider;
    }

    /// <summary>
    /// Periodic captures stop while the platform disables screenshots; a capture requested by the
    /// platform is always taken.
    /// </summary>
    public async Task TakeAndSendScreenShot(bool byRequest)
    {
        if (!byRequest && _deviceInfoProvider.PlatformDisableScreenshot)
        {
            return;
        }

        try
        {
            using var stream = new MemoryStream();
            // The bitmap is a WPF object, so it is made and encoded on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var image = ScreenShotHelper.CopyScreen(true);
                ScreenShotHelper.SaveLastScreenshot(image);
                ScreenShotHelper.SaveImageToStream(stream, image, JpegQuality);
            });
            stream.Position = 0;

            await _deviceManagementClient.UploadScreenshot(stream);
        }
        catch (Exception e)
        {
            _logger.Error(e, "Error take and send screenshot. Message: " + e.Message);
        }
    }

    /// <summary>
    /// False when no screenshot was stored yet or the upload failed.
    /// </summary>
    public async Task<bool> SendLastScreenShot()
    {
        try
        {
            using var stream = ScreenShotHelper.GetLastScreenshotStream();
            if (stream == null)
            {
                return false;
            }

            await _deviceManagementClient.UploadScreenshot(stream);
            return true;
        }
        catch (Exception e)
        {
            _logger.Error(e, "Error send last screenshot. Message: " + e.Message);
            return false;
        }
    }
}
