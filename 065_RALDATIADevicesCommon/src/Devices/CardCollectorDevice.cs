/*
 * Runs an abstract card collector: it polls a driver for a present card, reads the card's number
 * through an RFID reader found by name via the device manager, and raises CardInserted so the host
 * can accept or return the card. InitializeImplementation starts a background loop. The loop first
 * retries preparing the reader, then polls IsCardPresent on an interval, backing off after
 * failures. TakeCardOut, TakeCardIn, Enable and Disable share one async lock and call virtual
 * hooks. The loop itself calls TakeCardOut when no decision arrives in time, a returned card is
 * left too long, the device is disabled or the read comes back empty. Release cancels the loop
 * before the base release.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Common;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;
using TaskExtensions = RALDATIA.Common.Extensions.TaskExtensions;

// ReSharper disable InconsistentNaming

namespace RALDATIA.Devices.Common.Devices;

/// <summary>
/// Subclasses must supply RepositionCard and IsCardPresent, and may override the operation hooks,
/// PrepareReader, ReadCard and CanUseDevice.
/// </summary>
public abstract class CardCollectorDevice<T> : DeviceBase<T>, ICardCollector where T : CardCollectorOptions, new()
{
	private readonly Logger _logger = LogManager.GetCurrentClassLogger();
	private readonly IDeviceManager _deviceManager;
	/// <summary>
	/// AcceptNextCard adds this to the current time, so the loop ignores a present card for 2 s
	/// after each take-in or take-out.
	/// </summary>
	private readonly TimeSpan _waitAfterActionInterval = TimeSpan.FromSeconds(2);
	/// <summary>
	/// Used both as the reader's own read timeout and as a cancellation timer in ReadCard.
	/// </summary>
	private const int ReadCardTimeOut = 5000;
	private bool _cardPresent;
	private bool _isEnabled;
	/// <summary>
	/// Starts true, so a card already present at startup is read as a new card rather than treated
	/// as one waiting for pickup.
	/// </summary>
	private bool _cardIsTakenByUser = true;
	/// <summary>
	/// MaxValue means no forced take-out is pending; TakeCardOut sets the deadline and removing the
	/// card resets it.
	/// </summary>
	private DateTime _forceTakeCardOutAt = DateTime.MaxValue;
	private CancellationTokenSource _cancellationTokenSource;
	private Task _checkCardPresentTask;
	private DateTime ReadNextCardAfter { get; set; } = DateTime.MinValue;
	/// <summary>
	/// False from a successful read until TakeCardIn or TakeCardOut runs; while false, the loop
	/// ejects the card once ReadNextCardAfter passes.
	/// </summary>
	private bool CardDecisionMade { get; set; } = true;
	private CardCollectorStatus _lastStatus;
	private string _reportedStatusMessage;
	private IRfidReader _cardReader;
	/// <summary>
	/// Serializes the four public operations, including the TakeCardOut calls made by the polling
	/// loop.
	/// </summary>
	private readonly SemaphoreSlim _lock = AsyncLock.CreateLockObject();

	protected CardCollectorDevice(IDeviceManager deviceManager)
	{
		_deviceManager = deviceManager;
	}

	protected IDeviceManager DeviceManager => _deviceManager;

	public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.CardCollector;
	public event CardInsertedDelegate CardInserted;

	public bool CardPresent
	{
		get => _cardPresent;
		// Clearing presence resets the pickup tracking, so the next card that appears is read
		// again.
		private set => SetProperty(ref _cardPresent, value, () =>
		{
			if (!value)
			{
				_cardIsTakenByUser = true;
				_forceTakeCardOutAt = DateTime.MaxValue;
				_logger.Info("Card was taken by user or dropped to bin.");
				SetState(DeviceState.Info);
			}
		});
	}

	public bool IsEnabled
	{
		get => _isEnabled;
		private set => SetProperty(ref _isEnabled, value);
	}

	public CardCollectorStatus LastStatus
	{
		get => _lastStatus;
		protected set => SetProperty(ref _lastStatus, value);
	}

	/// <summary>
	/// Logs each distinct non-OK message once and logs recovery once. For example, "Jam", "Jam", OK
	/// gives one warning and one info.
	/// </summary>
	protected void ReportStatus(CardCollectorStatus status, string message)
	{
		LastStatus = status;
		// Refreshes the message only in Info, so a Busy or Error state is not overwritten.
		if (State == DeviceState.Info)
		{
			SetState(DeviceState.Info, message ?? string.Empty);
		}

		if (status == CardCollectorStatus.OK)
		{
			if (_reportedStatusMessage != null)
			{
				_logger.Info("Card collector hardware status is OK again.");
				_reportedStatusMessage = null;
			}
		}
		else
		{
			if (_reportedStatusMessage == message)
			{
				return;
			}

			_logger.Warn(message);
			_reportedStatusMessage = message;
		}
	}

	public async Task<DeviceOperationResult> TakeCardOut()
	{
		return await AsyncLock.Lock(_lock, async () =>
		{
			// Marks the card as waiting for pickup; if it is still present after
			// ForceTakeCardOutMs (default 30000), the loop ejects it again.
			_cardIsTakenByUser = false;
			_forceTakeCardOutAt = DateTime.UtcNow.AddMilliseconds(Options.ForceTakeCardOutMs);
			SetState(DeviceState.Busy, "Take card out");
			// Counts as the decision for the current card and starts the 2 s quiet period before
			// the driver moves the card.
			AcceptNextCard();
			_logger.Info("Take card OUT.");
			DeviceOperationResult result = await TakeCardOutImplementation();
			_logger.Info("Card was taken OUT.");

			return result;
		}, _logger, nameof(TakeCardOut));
	}

	protected virtual Task<DeviceOperationResult> TakeCardOutImplementation()
	{
		return Task.FromResult(new DeviceOperationResult(true, null));
	}

	public async Task<DeviceOperationResult> TakeCardIn()
	{
		return await AsyncLock.Lock(_lock, async () =>
		{
			DeviceOperationResult res = await TakeCardInImplementation();
			AcceptNextCard();
			_logger.Info("Card was taken IN.");
			SetState(DeviceState.Info);

			return res;
		}, _logger, nameof(TakeCardIn));
	}

	protected virtual Task<DeviceOperationResult> TakeCardInImplementation()
	{
		return Task.FromResult(new DeviceOperationResult(true, null));
	}

	private void AcceptNextCard()
	{
		CardDecisionMade = true;
		ReadNextCardAfter = DateTime.UtcNow.Add(_waitAfterActionInterval);
	}

	public async Task<DeviceOperationResult> Enable()
	{
		return await AsyncLock.Lock(_lock, async () =>
		{
			DeviceOperationResult res = await EnableImplementation();
			IsEnabled = true;

			return res;
		}, _logger, nameof(Enable));
	}

	protected virtual Task<DeviceOperationResult> EnableImplementation()
	{
		return Task.FromResult(new DeviceOperationResult(true, null));
	}

	public async Task<DeviceOperationResult> Disable()
	{
		return await AsyncLock.Lock(_lock, async () =>
		{
			DeviceOperationResult res = await DisableImplementation();
			IsEnabled = false;
			return res;
		}, _logger, nameof(Disable));
	}

	protected virtual Task<DeviceOperationResult> DisableImplementation()
	{
		return Task.FromResult(new DeviceOperationResult(true, null));
	}


	/// <summary>
	/// Enables before the loop starts, so a card already present is read rather than ejected as
	/// disabled.
	/// </summary>
	protected override async Task<DeviceOperationResult> InitializeImplementation()
	{
		if (Options.StartEnabled)
		{
			await Enable();
		}

		_cancellationTokenSource = new CancellationTokenSource();
		_checkCardPresentTask = Task.Run(() => CheckCardPresent(_cancellationTokenSource.Token));

		return await base.InitializeImplementation();
	}

	public override async Task<DeviceOperationResult> Release()
	{
		if (_cancellationTokenSource != null)
		{
			await _cancellationTokenSource.CancelAsync();
			if (_checkCardPresentTask is not null)
			{
				// Waits at most ReleaseWaitMs (negative values become 0) for the loop to end.
				await Task.WhenAny(_checkCardPresentTask, Task.Delay(Math.Max(Options.ReleaseWaitMs, 0)));
				_checkCardPresentTask = null;
			}

			_cancellationTokenSource.Dispose();
			_cancellationTokenSource = null;
		}

		// NotActive reports success without calling the base release again.
		if (State == DeviceState.NotActive)
		{
			return new DeviceOperationResult(true, "Already finalized.");
		}

		return await base.Release();
	}

	private void RaiseCardInserted(string cardNumber)
	{
		_logger.Info("Card inserted: " + cardNumber);
		CardInserted?.Invoke(this, cardNumber);
	}

	private async Task CheckCardPresent(CancellationToken cancellationToken)
	{
		try
		{
			bool prepareReaderErrorReported = false;
			// Phase one: retry until the reader is found and enabled; the error is reported only
			// for the first failure.
			while (!cancellationToken.IsCancellationRequested)
			{
				if (await PrepareReader(cancellationToken))
				{
					break;
				}

				if (!prepareReaderErrorReported)
				{
					SetError($"Error prepare Reader device '{Options.ReaderName}'.");
					prepareReaderErrorReported = true;
				}

				// Retries at least 100 ms apart.
				await TaskExtensions.DelayWithTry(Math.Max(Options.PrepareReaderRetryMs, 100), cancellationToken);
			}

			int checkCardPresentIntervalMs = Math.Max(Options.CheckCardPresentIntervalMs, 50);
			int checkCardPresentErrorDelayMs = 0;
			bool checkCardPresentErrorReported = false;

			while (!cancellationToken.IsCancellationRequested)
			{
				await TaskExtensions.DelayWithTry(checkCardPresentIntervalMs + checkCardPresentErrorDelayMs, cancellationToken);

				if (!CanUseDevice())
				{
					continue;
				}

				DeviceOperationResult<bool> presentResult = await PerformCompleteOperationSafe(IsCardPresent);
				if (!presentResult.IsSuccessful)
				{
					// Backoff doubles up to the cap. With defaults the delays are 2000, 4000,
					// 8000, then 15000 (16000 capped). An option of 0 leaves the backoff at 0.
					checkCardPresentErrorDelayMs = checkCardPresentErrorDelayMs == 0
						? Math.Max(Options.CheckCardPresentErrorDelayMs, 0)
						: Math.Min(checkCardPresentErrorDelayMs * 2, Math.Max(Options.CheckCardPresentMaxErrorDelayMs, 0));
					// Busy failures still back off but are not logged.
					if (!checkCardPresentErrorReported && presentResult.FailReason != DeviceOperationFailReason.DeviceIsBusy)
					{
						_logger.Warn($"Error check card present: {presentResult.Message}");
						checkCardPresentErrorReported = true;
					}
					continue;
				}

				if (checkCardPresentErrorDelayMs > 0 || checkCardPresentErrorReported)
				{
					_logger.Info("Check card present works again.");
					checkCardPresentErrorDelayMs = 0;
					checkCardPresentErrorReported = false;
				}

				// Updated before the ReadNextCardAfter gate, so pickup is noticed even during a
				// quiet or decision period.
				CardPresent = presentResult.Data;

				if (DateTime.UtcNow < ReadNextCardAfter)
				{
					continue;
				}

				if (!CardDecisionMade)
				{
					// ReSharper disable once ArgumentsStyleLiteral
					_logger.Warn("Card decision was not made.");
					await TakeCardOut();
				}
				else if (presentResult.Data)
				{
					if (!_cardIsTakenByUser)
					{
						// The card was returned but not picked up before the deadline.
						if (DateTime.UtcNow > _forceTakeCardOutAt)
						{
							_logger.Warn("Force take card out.");
							await TakeCardOut();
						}
					}
					else
					{
						// A card is present and no earlier card is waiting: read it if enabled,
						// otherwise eject it.
						_logger.Info("Card is present.");
						if (!IsEnabled)
						{
							_logger.Warn("Device is not enabled.");
							await TakeCardOut();
						}
						else
						{
							SetState(DeviceState.Busy, "Process card");
							string cardNumber = await ReadCard(cancellationToken);
							if (!string.IsNullOrEmpty(cardNumber))
							{
								// For example, with WaitForCardDecisionMs 30000, the host has 30 s
								// to call TakeCardIn or TakeCardOut before the loop ejects the
								// card.
								CardDecisionMade = false;
								ReadNextCardAfter = DateTime.UtcNow.AddMilliseconds(Options.WaitForCardDecisionMs);
								RaiseCardInserted(cardNumber);
							}
							else
							{
								_logger.Warn("Card number is empty.");
								await TakeCardOut();
							}
						}
					}
				}
			}
		}
		catch (Exception e)
		{
			_logger.Error(e, "CheckCardPresent error.");
		}
	}

	/// <summary>
	/// Returns false if no reader is found within WaitReaderSeconds or enabling it fails; the loop
	/// then retries.
	/// </summary>
	protected virtual async Task<bool> PrepareReader(CancellationToken cancellationToken)
	{
		_cardReader = await WaitForReader(cancellationToken);
		if (_cardReader == null)
		{
			return false;
		}

		DeviceOperationResult result = await PerformCompleteOperationSafe(async () => await _cardReader.Enable());
		if (!result.IsSuccessful)
		{
			SetError($"Error set Reader device '{Options.ReaderName}' to Enable.");
			return false;
		}

		return true;
	}

	private async Task<IRfidReader> WaitForReader(CancellationToken cancellationToken)
	{
		DateTime start = DateTime.UtcNow;
		// Looks up the reader every 500 ms; a WaitReaderSeconds of 0 or less skips the lookup and
		// reports not found.
		while ((DateTime.UtcNow - start).TotalSeconds < Options.WaitReaderSeconds)
		{
			IRfidReader reader = (IRfidReader)_deviceManager.FindDevice(DeviceFunctionalClass.RfidReader, Options.ReaderName);
			if (reader != null)
			{
				return reader;
			}

			await TaskExtensions.DelayWithTry(500, cancellationToken);
		}

		SetError($"Reader device '{Options.ReaderName}' not found.");

		return null;
	}

	protected virtual async Task<string> ReadCard(CancellationToken cancellationToken)
	{
		// Reuses a code the reader got within the last 2 s, for example when the card was read
		// during insertion.
		if ((DateTime.UtcNow - _cardReader.LastCodeReadDateTime).TotalMilliseconds < 2000
			&& !string.IsNullOrEmpty(_cardReader.LastCode))
		{
			_logger.Info($"Card already read: {_cardReader.LastCode}");

			return _cardReader.LastCode;
		}

		_logger.Info("Start read card");
		var cancellationTokenSource = new CancellationTokenSource(ReadCardTimeOut);
		CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationTokenSource.Token, cancellationToken);
		CancellationToken token = linkedTokenSource.Token;

		try
		{
			// Reading and repositioning run together; the reposition loop ends when the linked
			// token cancels, which happens after the read, on timeout or on shutdown.
			Task<DeviceOperationResult<string>> readTask = _cardReader.Read(ReadCardTimeOut, token);
			_ = Task.Run(() => RepositionCardTask(token), token);
			await readTask;

			await cancellationTokenSource.CancelAsync();
			cancellationTokenSource.Dispose();
			await linkedTokenSource.CancelAsync();
			linkedTokenSource.Dispose();

			if (!readTask.Result.IsSuccessful)
			{
				_logger.Warn("Error read card");
			}
			else
			{
				_logger.Info($"Card read done: {_cardReader.LastCode}");
			}

			return readTask.Result.Data;
		}
		catch (OperationCanceledException)
		{
			// An empty result makes the loop eject the card as unreadable.
			_logger.Warn("Error read card. Time out.");

			return string.Empty;
		}
		catch (Exception e)
		{
			_logger.Error(e, "Error read card.");

			return string.Empty;
		}
	}

	private async Task RepositionCardTask(CancellationToken cancellationToken)
	{
		try
		{
			// Repeats at least every 50 ms. A failed move sets Error without stopping the loop.
			while (!cancellationToken.IsCancellationRequested)
			{
				DeviceOperationResult cardPresent = await RepositionCard();
				if (!cardPresent.IsSuccessful)
				{
					SetError("Error reposition card");
				}

				await TaskExtensions.DelayWithTry(Math.Max(Options.RepositionCardIntervalMs, 50), cancellationToken);
			}
		}
		catch (Exception e)
		{
			_logger.Error(e, "Error Reposition.");
		}
	}

	protected virtual void SetError(string message)
	{
		SetState(DeviceState.Error, message);
		_logger.Error(message);
	}

	protected abstract Task<DeviceOperationResult> RepositionCard();
	protected abstract Task<DeviceOperationResult<bool>> IsCardPresent();
	/// <summary>
	/// Returning false skips the poll for this cycle and leaves presence and backoff unchanged.
	/// </summary>
	protected virtual bool CanUseDevice()
	{
		return true;
	}

	// This class sets Busy while a card is processed or taken out; the collector is still
	// initialized for the card moves its driver makes then.
	protected override DeviceOperationResult IsInitialized() =>
		State == DeviceState.Busy ? new DeviceOperationResult(true) : base.IsInitialized();
}
