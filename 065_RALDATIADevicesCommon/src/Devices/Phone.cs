/*
 * Abstract base for phone devices. On the first initialization it can set up a DTMF capture
 * helper, as the options decide. Calling starts that capture, and hanging up or resetting stops
 * it. Commands whose text begins with one of three prefixes become the CallStarted, CallAnswered
 * and CallEnded events. Captured DTMF codes go out as DtmfReceived messages through the injected
 * publisher. The base call methods only manage capture and report success, so overrides should
 * call them to keep capture in step with the call.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Messages;
using RALDATIA.Phones.CaptureDtmf;
using PubSub;
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

namespace RALDATIA.Devices.Common.Devices
{
    public abstract class Phone<T> : DeviceBase<T>, IPhone
        where T : PhoneOptions, new()
    {
        public const string CallStartedCommand = "CallStarted";

        public const string CallAnsweredCommand = "CallAnswered";

        public const string CallEndedCommand = "CallEnded";

        private readonly IPublisher _publisher;
        private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keeps the DTMF setup below to a single run, even when InitializeImplementation is called
        /// again.
        /// </summary>
        private bool _firstInitialization = true;

        protected Phone(IPublisher publisher)
        {
            _publisher = publisher;
        }

        public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.Phone;

        public virtual CommunicationApplication CommunicationApplication => CommunicationApplication.None;

        public event PhoneEventDelegate CallStarted;
        public event PhoneEventDelegate CallAnswered;
        public event PhoneEventDelegate CallEnded;

        protected IPublisher Publisher => _publisher;

        protected CaptureDtmf CaptureDtmf { get; private set; }

        protected void RaiseCallStarted()
        {
            CallStarted?.Invoke(this);
        }

        protected void RaiseCallAnswered()
        {
            CallAnswered?.Invoke(this);
        }

        protected void RaiseCallEnded()
        {
            CallEnded?.Invoke(this);
        }

        protected override Task<DeviceOperationResult> InitializeImplementation()
        {
            if (_firstInitialization)
            {
                if (Options.CaptureDtmf)
                {
                    _logger.Trace("CaptureDtmf is enabled.");
                    CaptureDtmf = new CaptureDtmf();
                    // For example, "5,7" gives {5, 7}, and a null or empty setting gives an empty
                    // array. An entry that is not a number makes short.Parse throw, and the
                    // exception leaves this method.
                    var excludedPorts = string.IsNullOrEmpty(Options.CaptureDtmfExcludedPorts) ? new short[0] : Options.CaptureDtmfExcludedPorts.Split(',').Select(short.Parse).ToArray();
                    // If Check fails, the helper is dropped, so every later CaptureDtmf?. call
                    // does nothing.
                    if (!CaptureDtmf.Check(excludedPorts))
                    {
                        CaptureDtmf = null;
                    }
                    else
                    {
                        // The handler is attached only when the check passes, so a discarded
                        // helper never publishes anything.
                        CaptureDtmf.EventReceived += DtmfEventReceived;
                    }
                }
            }

            // This is cleared whether or not DTMF capture was enabled, so changing the option
            // later has no effect on this instance.
            _firstInitialization = false;

            return Task.FromResult(new DeviceOperationResult(true));
        }

        /// <summary>
        /// Capture starts before the subclass dials. Overrides that skip base lose DTMF capture for
        /// the call.
        /// </summary>
        public virtual DeviceOperationResult Call(string number)
        {
            CaptureDtmf?.StartCapture();

            return new DeviceOperationResult(true);
        }

        public virtual DeviceOperationResult VideoCall(string number, Rectangle remoteVideoWindow)
        {
            CaptureDtmf?.StartCapture();

            return new DeviceOperationResult(true);
        }

        /// <summary>
        /// Hangup and Reset both stop capture. Calling them when no capture is running is handled
        /// by the null-conditional call.
        /// </summary>
        public virtual DeviceOperationResult Hangup()
        {
            CaptureDtmf?.StopCapture();

            return new DeviceOperationResult(true);
        }

        public virtual DeviceOperationResult Reset()
        {
            CaptureDtmf?.StopCapture();

            return new DeviceOperationResult(true);
        }

        /// <summary>
        /// Matching is by prefix and checked in this order, so "CallStartedX" raises CallStarted.
        /// The data argument is ignored, and any command with no matching prefix is dropped
        /// silently.
        /// </summary>
        public override void ProcessCommand(string command, string data)
        {
            NLog.LogManager.GetCurrentClassLogger().Log(NLog.LogLevel.Info, "Command received: " + command);

            if (command.StartsWith(CallStartedCommand))
            {
                RaiseCallStarted();
            }
            else if (command.StartsWith(CallAnsweredCommand))
            {
                RaiseCallAnswered();
            }
            else if (command.StartsWith(CallEndedCommand))
            {
                RaiseCallEnded();
            }
        }

        /// <summary>
        /// Handler for CaptureDtmf.EventReceived. It forwards the raw code byte unchanged to
        /// subscribers of the publisher.
        /// </summary>
        public void DtmfEventReceived(byte code)
        {
            _publisher.Publish(new DtmfReceived(code));
        }

        /// <summary>
        /// The default video window operations do nothing and report success.
        /// </summary>
        public virtual DeviceOperationResult HideVideoWindow()
        {
            return new DeviceOperationResult(true); 
        }      

        public virtual DeviceOperationResult ShowVideoWindow()
        {
            return new DeviceOperationResult(true);
        }
    }
}
