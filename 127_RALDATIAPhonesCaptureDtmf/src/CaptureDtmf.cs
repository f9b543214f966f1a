using NLog;

namespace RALDATIA.Phones.CaptureDtmf;

/// <summary>
/// DTMF tones heard on the sound card's capture line, raised as key codes while capture runs.
/// Check must succeed before capture starts; the phone drops DTMF capture when it fails.
/// </summary>
public class CaptureDtmf
{
	private readonly Logger _logger = LogManager.GetCurrentClassLogger();

	private bool _capturing;

	public event Action<byte> EventReceived;

	/// <summary>
	/// True when an audio capture port other than the excluded ones is available. No capture
	/// port can be opened here, so the check fails.
	/// </summary>
	public bool Check(short[] excludedPorts)
	{
		_logger.Warn("No audio capture port for DTMF detection is available.");
		return false;
	}

	public void StartCapture()
	{
		_capturing = true;
	}

	public void StopCapture()
	{
		_capturing = false;
	}

	/// <summary>
	/// Hands a detected tone to the listeners while capture runs.
	/// </summary>
	protected void OnToneDetected(byte code)
	{
		if (_capturing)
		{
			EventReceived?.Invoke(code);
		}
	}
}
