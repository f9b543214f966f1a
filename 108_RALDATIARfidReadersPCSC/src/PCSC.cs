/*
 * Drives a PC/SC smart-card reader as an RFID reader. Initialization opens a system-scope context,
 * picks a reader by name, test-connects to it, then wires up a card monitor and a reader
 * attach/detach monitor. Enable and Disable start and cancel the card monitor. Each card insertion
 * runs a background read that retries until an ID arrives or the time window ends, then reports
 * the ID unless it is the last code repeated too soon. Every later connect uses the context and
 * reader name set during initialization, and Release unhooks and disposes them all.
 */
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using NLog;
using PCSC;
using PCSC.Exceptions;
using PCSC.Monitoring;
using PCSC.Utils;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.RfidReaders.PCSC
{
	public class PCSC : RfidReader<Options>
	{
		private readonly Logger _logger = LogManager.GetCurrentClassLogger();

		private ISCardContext _cardContext;
		private ISCardMonitor _cardMonitor;
		private IDeviceMonitor _deviceMonitor;
		private string _readerName;
		/// <summary>
		/// Set after the first empty reader list, so that warning is logged only once; nothing
		/// shown here clears it.
		/// </summary>
		private bool _noReadersReported;
		/// <summary>
		/// Time of the last removal or the last reported read; ReadAndProcessCard uses it to
		/// suppress a quick repeat of the same card.
		/// </summary>
		private DateTime _lastCardRemoved = DateTime.MinValue;
		/// <summary>
		/// Keeps CheckInt and ReadCardId from connecting on the shared context at the same time.
		/// </summary>
		private readonly Lock _readLock = new();

		public override string ManufacturerName => "PCSC";
		public override string ModelName => "Generic";

		protected override async Task<DeviceOperationResult> InitializeImplementation()
		{
			_cardContext = ContextFactory.Instance.Establish(SCardScope.System);
			_readerName = GetReaderName();

			// Without a reader, initialization stops before any monitor is created, so Release
			// later finds null monitors and skips them.
			if (_readerName == null)
				return new DeviceOperationResult(false, "Reader not found.");

			// A throwaway test connection; RemovedCard also passes, so a reader with no card
			// present still initializes.
			using (SCardReader reader = new(_cardContext))
			{
				var getResult = reader.Connect(_readerName, SCardShareMode.Shared, SCardProtocol.Any);
				if (!ValidGetReaderResult(getResult))
					return new DeviceOperationResult(false, $"Failed to connect to reader: {getResult}");
			}

			// The card monitor is only created and subscribed here; Enable starts it on the chosen
			// reader.
			_cardMonitor = MonitorFactory.Instance.Create(SCardScope.System);
			_cardMonitor.CardInserted += OnCardInserted;
			_cardMonitor.CardRemoved += OnCardRemoved;
			_cardMonitor.StatusChanged += OnStatusChanged;
			_cardMonitor.MonitorException += OnMonitorException;

			_deviceMonitor = DeviceMonitorFactory.Instance.Create(SCardScope.System);
			_deviceMonitor.StatusChanged += OnDeviceStatusChanged;
			_deviceMonitor.Start();

			return await base.InitializeImplementation();
		}

		public override Task<DeviceOperationResult> Release()
		{
			if (_cardMonitor != null)
			{
				// The card monitor is cancelled only if it is running, while the device monitor
				// below is cancelled every time; each field is set to null, so a second call skips
				// it.
				if (_cardMonitor.Monitoring)
					_cardMonitor.Cancel();
				_cardMonitor.CardInserted -= OnCardInserted;
				_cardMonitor.CardRemoved -= OnCardRemoved;
				_cardMonitor.StatusChanged -= OnStatusChanged;
				_cardMonitor.MonitorException -= OnMonitorException;
				_cardMonitor.Dispose();
				_cardMonitor = null;
			}
			if (_deviceMonitor != null)
			{
				_deviceMonitor.Cancel();
				_deviceMonitor.StatusChanged -= OnDeviceStatusChanged;
				_deviceMonitor.Dispose();
				_deviceMonitor = null;
			}
			if (_cardContext != null)
			{
				_cardContext.Dispose();
				_cardContext = null;
			}

			return base.Release();
		}

		protected override Task<DeviceOperationResult> CheckInt()
		{
			using (_readLock.EnterScope())
			{
				if (string.IsNullOrEmpty(_readerName))
					return Task.FromResult(new DeviceOperationResult(false, "Reader is not connected."));

				using (SCardReader reader = new(_cardContext))
				{
					var getResult = reader.Connect(_readerName, SCardShareMode.Shared, SCardProtocol.Any);
					if (!ValidGetReaderResult(getResult))
						return Task.FromResult(new DeviceOperationResult(false, "Reader is disconnected."));
				}
			}

			return Task.FromResult(new DeviceOperationResult(true)); 
		}

		private bool ValidGetReaderResult(SCardError cardError)
		{
			return cardError.In(SCardError.Success, SCardError.RemovedCard);
		}

		public override Task<DeviceOperationResult> Enable()
		{
			ThrowIfNotInitialized();

			// If the monitor is already running, this returns success without calling base.Enable.
			if (_cardMonitor.Monitoring)
				return Task.FromResult(new DeviceOperationResult(true));

			_cardMonitor.Start(_readerName);

			return base.Enable();
		}

		public override Task<DeviceOperationResult> Disable()
		{
			ThrowIfNotInitialized();

			if (!_cardMonitor.Monitoring)
				return Task.FromResult(new DeviceOperationResult(true));

			_cardMonitor.Cancel();

			return base.Disable();
		}

		private string GetReaderName()
		{
			var readerNames = _cardContext.GetReaders();

			if (readerNames.Length == 0)
			{
				if (!_noReadersReported)
				{
					_logger.Warn("No readers are found in the system.");
					_noReadersReported = true;
				}
				return null;
			}

			if (string.IsNullOrEmpty(Options.ReaderName))
			{
				_logger.Trace("ReaderName option is not defined. Use first reader: " + readerNames[0]);
				return readerNames[0];
			}

			// Substring match where the first hit wins: the option "Desk" picks "Desk Reader 0"
			// from "Hall Reader 0", "Desk Reader 0".
			var readerName = readerNames.FirstOrDefault(x => x.Contains(Options.ReaderName));
			
			if (string.IsNullOrEmpty(readerName))
			{
				_logger.Warn($"Reader '{Options.ReaderName}' is not found in the system.");
				return null;
			}

			if (readerName != Options.ReaderName)
				_logger.Trace("Use reader: " + readerName);

			return readerName;
		}

		/// <summary>
		/// This handler is async void, so nothing awaits it; the catch logs any failure from the
		/// background read.
		/// </summary>
		private async void OnCardInserted(object sender, CardStatusEventArgs _)
		{
			try
			{
				_logger.Trace("Card inserted.");

				await Task.Run(ReadAndProcessCard);
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "Error process CardInsterted event.");
			}
		}

		private async Task ReadAndProcessCard()
		{
			var cardId = await ReadCardId();
			if (string.IsNullOrEmpty(cardId))
				return;

			// Repeat filter: a read at t=0 is reported and stamps the time. If the same card is
			// removed at t=1 and read again at t=2.5, only 1.5 s have passed, which is under 2, so
			// the read is skipped.
			if (cardId == LastCode && (DateTime.Now - _lastCardRemoved).TotalSeconds < 2)
			{
				_logger.Trace("The same card. Skip...");
				return;
			}

			RaiseReadComplete(new RfidReadResult(cardId, true, null));

			// Stamping the time after a report also blocks a repeat within 2 s even when no
			// removal event arrives.
			_lastCardRemoved = DateTime.Now;
		}

		private void OnCardRemoved(object sender, CardStatusEventArgs e)
		{
			_logger.Trace("Card removed.");

			_lastCardRemoved = DateTime.Now;
		}

		private void OnStatusChanged(object sender, StatusChangeEventArgs args)
		{
		}

		private void OnMonitorException(object sender, PCSCException ex)
		{
			_logger.Error("Monitor exception. Error: " + SCardHelper.StringifyError(ex.SCardError));
		}

		private async Task<string> ReadCardId()
		{
			// Returns an unfinished Task to the caller before the lock is taken or any blocking
			// sleep happens.
			await Task.Yield();

			using (_readLock.EnterScope())
			{
				var start = DateTime.Now;
				(string cardId, SCardError err) cardIdData;
				// Sleeps before every attempt, so at least one try runs. With the defaults of 200
				// and 500 ms, tries start about 200, 400 and 600 ms in; the third runs because 400
				// < 500.
				do
				{
					Thread.Sleep(Options.TryReadIntervalMs);
					cardIdData = TryReadCardId();
					_logger.Trace($"Read card: {cardIdData.err}.");
				}
				while (string.IsNullOrEmpty(cardIdData.cardId) && (DateTime.Now - start).TotalMilliseconds < Options.TryReadMs);

				if (!string.IsNullOrEmpty(cardIdData.cardId))
					return cardIdData.cardId;

				_logger.Warn($"Error read card IUD: {cardIdData.err}.");

				return null;
			}
		}

		private (string cardId, SCardError error) TryReadCardId()
		{
			using SCardReader reader = new SCardReader(_cardContext);
			var getResult = reader.Connect(_readerName, SCardShareMode.Shared, SCardProtocol.Any);
			// Only Success goes on from here, unlike ValidGetReaderResult, which also accepts
			// RemovedCard.
			if (getResult != SCardError.Success)
				return (null, getResult);

			var ioCTLCodeFirst = new byte[] { 0xFF, 0xCA, 0x00, 0x00, 0x00 };

			var activeProtocol = SCardPCI.GetPci(reader.ActiveProtocol);

			var buffer = new byte[256];
			var error = reader.Transmit(activeProtocol, ioCTLCodeFirst, ref buffer);
			if (error != SCardError.Success)
				return (null, error);

			// Drops the last two bytes of the buffer as Transmit left it and hex-encodes the rest:
			// 6 bytes become 4 bytes, that is 8 hex characters.
			var cardId = new byte[buffer.Length - 2];
			Array.Copy(buffer, cardId, cardId.Length);

			return (Convert.ToHexString(cardId), error);
		}

		private void OnDeviceStatusChanged(object sender, DeviceChangeEventArgs e)
		{
			foreach (var detached in e.DetachedReaders)
			{
				_logger.Trace($"Reader detached: {detached}.");
				// Only the reader in use changes the state; attached readers are just logged, and
				// _readerName is not updated here.
				if (detached == _readerName)
					SetState(DeviceState.Error, "Device detached.");
			}

			foreach (var attached in e.AttachedReaders)
			{
				_logger.Trace($"New reader attached: {attached}.");
			}
		}
	}
}
