using NAudio.Wave;
using NLog;

namespace RALDATIA.Phones.CaptureDtmf;

/// <summary>
/// DTMF tones heard on the sound card's capture line, raised as key codes while capture runs.
/// Check must succeed before capture starts; the phone drops DTMF capture when it fails.
/// </summary>
public class CaptureDtmf
{
	private const int SampleRate = 8000;
	// About 25 ms at 8 kHz: long enough to tell the eight DTMF frequencies apart.
	private const int BlockSize = 205;
	private static readonly double[] RowFrequencies = { 697, 770, 852, 941 };
	private static readonly double[] ColumnFrequencies = { 1209, 1336, 1477, 1633 };
	// Key codes as telephone events: digits 0-9, * = 10, # = 11, A-D = 12-15.
	private static readonly byte[,] Codes = { { 1, 2, 3, 12 }, { 4, 5, 6, 13 }, { 7, 8, 9, 14 }, { 10, 0, 11, 15 } };

	private readonly Logger _logger = LogManager.GetCurrentClassLogger();
	private readonly short[] _block = new short[BlockSize];
	private int _blockLength;
	private int? _candidate;
	private int? _lastReported;
	private int _deviceNumber;
	private WaveInEvent _waveIn;

	private bool _capturing;

	public event Action<byte> EventReceived;

	/// <summary>
	/// True when an audio capture port other than the excluded ones is available; that port is
	/// the one captured from.
	/// </summary>
	public bool Check(short[] excludedPorts)
	{
		try
		{
			for (var port = 0; port < WaveInEvent.DeviceCount; port++)
			{
				if (!excludedPorts.Contains((short)port))
				{
					_deviceNumber = port;
					_logger.Trace($"DTMF capture port: {port} ({WaveInEvent.GetCapabilities(port).ProductName}).");
					return true;
				}
			}
		}
		catch (Exception e)
		{
			_logger.Warn(e, "Audio capture ports can not be listed.");
			return false;
		}

		_logger.Warn("No audio capture port for DTMF detection is available.");
		return false;
	}

	public void StartCapture()
	{
		StopCapture();
		_blockLength = 0;
		_candidate = _lastReported = null;
		_capturing = true;
		try
		{
			_waveIn = new WaveInEvent { DeviceNumber = _deviceNumber, WaveFormat = new WaveFormat(SampleRate, 16, 1), BufferMilliseconds = 50 };
			_waveIn.DataAvailable += (_, e) =>
			{
				var samples = new short[e.BytesRecorded / 2];
				Buffer.BlockCopy(e.Buffer, 0, samples, 0, samples.Length * 2);
				ProcessSamples(samples);
			};
			_waveIn.StartRecording();
		}
		catch (Exception e)
		{
			_logger.Error(e, "DTMF capture can not start.");
			_waveIn = null;
		}
	}

	public void StopCapture()
	{
		_capturing = false;
		if (_waveIn != null)
		{
			_waveIn.StopRecording();
			_waveIn.Dispose();
			_waveIn = null;
		}
	}

	/// <summary>
	/// Feeds captured 8 kHz mono samples to the detector. A key is reported once when its tone is
	/// found in two blocks in a row, and again only after the tone has stopped.
	/// </summary>
	internal void ProcessSamples(short[] samples)
	{
		foreach (var sample in samples)
		{
			_block[_blockLength++] = sample;
			if (_blockLength < BlockSize)
			{
				continue;
			}

			_blockLength = 0;
			var key = DetectKey(_block);
			if (key != null && key == _candidate && key != _lastReported)
			{
				_lastReported = key;
				OnToneDetected(Codes[key.Value / 4, key.Value % 4]);
			}
			else if (key == null)
			{
				_lastReported = null;
			}

			_candidate = key;
		}
	}

	/// <summary>
	/// Row * 4 + column of the key whose two tones clearly stand out in the block, or null.
	/// </summary>
	private static int? DetectKey(short[] block)
	{
		var energy = block.Sum(s => (double)s * s);
		if (energy < BlockSize * 1000.0)
		{
			return null;
		}

		var rows = RowFrequencies.Select(f => Goertzel(block, f)).ToArray();
		var columns = ColumnFrequencies.Select(f => Goertzel(block, f)).ToArray();
		var row = Array.IndexOf(rows, rows.Max());
		var column = Array.IndexOf(columns, columns.Max());

		// Each tone must hold a fair share of the block's energy and beat the others of its group.
		var share = (rows[row] + columns[column]) * 2 / BlockSize / energy;
		var rowClear = rows.Where((_, i) => i != row).All(p => p * 4 < rows[row]);
		var columnClear = columns.Where((_, i) => i != column).All(p => p * 4 < columns[column]);
		return share > 0.5 && rowClear && columnClear ? row * 4 + column : null;
	}

	private static double Goertzel(short[] block, double frequency)
	{
		var coefficient = 2 * Math.Cos(2 * Math.PI * frequency / SampleRate);
		double previous = 0, beforePrevious = 0;
		foreach (var sample in block)
		{
			var current = sample + coefficient * previous - beforePrevious;
			beforePrevious = previous;
			previous = current;
		}

		return previous * previous + beforePrevious * beforePrevious - coefficient * previous * beforePrevious;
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
