/*
 * Emulates a license plate recognition device with no hardware. The MEF-exported descriptor maps a
 * fixed Guid to the emulator class. A UI can bind a plate string and run the Recognize command,
 * which copies that string into LastLicensePlate.
 */
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.UI.Common;
using NLog;
using PubSub;
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;

namespace RALDATIA.LicensePlateRecognition.Emulator
{
	[Export(typeof(IDeviceType))]
	public class LicensePlateRecognitionEmulatorType : IDeviceType
	{
		/// <summary>
		/// A new Guid is built on each read, but always from the same string, so the Id stays
		/// stable.
		/// </summary>
		public Guid Id => new Guid("00000000-7B62-48BB-A09A-6A00FB1C0017");
		public Type Type => typeof(LicensePlateRecognitionEmulator);
	}

	public class LicensePlateRecognitionEmulator : LicensePlateRecognitionDevice<Options>, ILicensePlateRecognitionEmulator
	{
		private string _recognizeLicensePlate;

		private readonly Logger _logger = LogManager.GetCurrentClassLogger();

		public override string ManufacturerName => "Emulator";

		public override string ModelName => "LRP";

		public string RecognizeLicensePlate
		{
			get => _recognizeLicensePlate;
			set => SetProperty(ref _recognizeLicensePlate, value);
		}

		public ICommand Recognize { get; }

		public LicensePlateRecognitionEmulator(IPublisher publisher)
			: base(publisher)
		{
			Recognize = new DelegateCommand(OnRecognize);
		}

		protected override Task<DeviceOperationResult> CheckInt()
		{
			// The device check completes synchronously and reports success.
			return Task.FromResult(new DeviceOperationResult(true));
		}

		private void OnRecognize()
		{
			// Null, empty or whitespace-only text is rejected, and LastLicensePlate keeps its
			// previous value.
			if (string.IsNullOrWhiteSpace(RecognizeLicensePlate))
			{
				_logger.Warn("License plate is empty. Cannot recognize.");
				return;
			}

			_logger.Info("Recognizing license plate: {0}", RecognizeLicensePlate);
			LastLicensePlate = RecognizeLicensePlate;
		}
	}
}
