/*
 * Plain data holders for printer state, command progress and device descriptions, with no
 * behaviour beyond storing values. PrinterState groups a Timeouts, a LoadedText and an array of
 * ResourceEntry. Each ResourceEntry points to a DeviceInfo, which in turn holds DeviceRecord and
 * ConnectionSetting arrays. CommandState owns one Response created in its constructor. No property
 * validates or copies what it is given, so each setter stores the value or reference as passed and
 * null is accepted everywhere.
 */
using System;
using System.Threading;

using Custom.PP54SM;
using Custom.PP54SM.Printer;
using Custom.PP54SM.Communication;
using Custom.PP54SM.CommunicationPorts;


namespace App.Logging
{
    /// <summary>
    /// Has no constructor, so all three properties start null until a caller assigns them, and
    /// readers must check before dereferencing.
    /// </summary>
    sealed internal class PrinterState
    {
        private Timeouts timeouts;
        public Timeouts TimeoutSettings
        {
            get
            {
                return this.timeouts;
            }

            set
            {
                this.timeouts = value;
            }
        }

        private LoadedText loadedText;
        public LoadedText LoadedTextValue
        {
            get
            {
                return this.loadedText;
            }

            set
            {
                this.loadedText = value;
            }
        }

        private ResourceEntry[] entries;
        /// <summary>
        /// The array is held by reference: the getter returns the same instance the setter
        /// received, so element changes made through either side are seen by every holder.
        /// </summary>
        public ResourceEntry[] Entries
        {
            get
            {
                return this.entries;
            }

            set
            {
                this.entries = value;
            }
        }
    }

    /// <summary>
    /// The constructor sets fixed defaults of 10000 for reading and 10240 for writing. Any int,
    /// including zero or a negative number, is accepted afterwards without checks.
    /// </summary>
    sealed internal class Timeouts
    {
        private int readTimeout;
        public int ReadTimeout
        {
            get
            {
                return this.readTimeout;
            }

            set
            {
                this.readTimeout = value;
            }
        }

        private int writeTimeout;
        public int WriteTimeout
        {
            get
            {
                return this.writeTimeout;
            }

            set
            {
                this.writeTimeout = value;
            }
        }

        public Timeouts()
        {
            ReadTimeout = 10000;
            WriteTimeout = 10240;
        }
    }

    sealed internal class LoadedText
    {
        private string text;
        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// Text starts null, not empty, so a caller that reads it before any assignment gets null.
        /// </summary>
        public LoadedText()
        {
            Text = null;
        }
    }

    sealed internal class ResourceEntry
    {
        private string name;
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        private DeviceInfo info;
        public DeviceInfo Info
        {
            get
            {
                return this.info;
            }

            set
            {
                this.info = value;
            }
        }

        public ResourceEntry()
        {
            Name = null;
            Info = null;
        }
    }

    sealed internal class CommandState
    {
        public enum CommandKind
        {
            Idle,
            Connecting,
            Connected,
            Searching,
            Failed,
            Retrying,
            Closed
        }

        public enum ResultKind
        {
            Ok,
            Busy,
            Error,
            Timeout
        }

        public enum ModeKind
        {
            None,
            Low,
            Medium,
            High
        }

        private Response response;
        public Response Response
        {
            get
            {
                return this.response;
            }

            set
            {
                this.response = value;
            }
        }

        private CommandKind state;
        public CommandKind State
        {
            get
            {
                return this.state;
            }

            set
            {
                this.state = value;
            }
        }

        private int retryCount;
        public int RetryCount
        {
            get
            {
                return this.retryCount;
            }

            set
            {
                this.retryCount = value;
            }
        }

        private int lastError;
        public int LastError
        {
            get
            {
                return this.lastError;
            }

            set
            {
                this.lastError = value;
            }
        }

        /// <summary>
        /// The state begins at Connecting rather than Idle, which an unset field of this enum would
        /// hold as its zero value. RetryCount starts at 0 and LastError at -1. The Response is
        /// created here, so it is not null unless a caller replaces it.
        /// </summary>
        public CommandState()
        {
            this.Response = new Response();

            State = CommandState.CommandKind.Connecting;
            RetryCount = 0;
            LastError = -1;
        }
    }

    /// <summary>
    /// Has no constructor. Kind defaults to Request, the first member with value 0. Data and
    /// Payload default to null, and Mode defaults to the zero value of SerialConstants.StatusCode.
    /// </summary>
    sealed internal class Response
    {
        public enum ResponseKind
        {
            Request,
            Reply,
            Event
        }

        private ResponseKind kind;
        public ResponseKind Kind
        {
            get
            {
                return this.kind;
            }

            set
            {
                this.kind = value;
            }
        }

        private byte[] data;
        public byte[] Data
        {
            get
            {
                return this.data;
            }

            set
            {
                this.data = value;
            }
        }

        private SerialConstants.StatusCode mode;
        public SerialConstants.StatusCode Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                this.mode = value;
            }
        }

        private object payload;
        /// <summary>
        /// Typed as object, so readers must cast to whatever type the producer stored, and a wrong
        /// cast throws at that point.
        /// </summary>
        public object Payload
        {
            get
            {
                return this.payload;
            }

            set
            {
                this.payload = value;
            }
        }
    }

    /// <summary>
    /// Describes a device as one primary DeviceRecord plus arrays of further records and connection
    /// settings. All three start null, so a fresh instance carries no data until it is filled.
    /// </summary>
    sealed internal class DeviceInfo
    {
        public sealed class DeviceRecord
        {
            private string label;
            public string Label
            {
                get
                {
                    return this.label;
                }

                set
                {
                    this.label = value;
                }
            }

            private int code;
            public int Code
            {
                get
                {
                    return this.code;
                }

                set
                {
                    this.code = value;
                }
            }

            /// <summary>
            /// Code starts at -1 and Label at null, so an unfilled record can be told apart from
            /// one whose code is 0.
            /// </summary>
            public DeviceRecord()
            {
                Label = null;
                Code = -1;
            }
        }

        public sealed class ConnectionSetting
        {
            public enum LinkKind
            {
                Serial,
                Usb,
                Tcp,
                Bluetooth,
                Network
            }

            private string name;
            public string Name
            {
                get
                {
                    return this.name;
                }

                set
                {
                    this.name = value;
                }
            }

            private int index;
            public int Index
            {
                get
                {
                    return this.index;
                }

                set
                {
                    this.index = value;
                }
            }

            private LinkKind kind;
            public LinkKind Kind
            {
                get
                {
                    return this.kind;
                }

                set
                {
                    this.kind = value;
                }
            }

            /// <summary>
            /// Index starts at -1. Kind is set to Serial explicitly, which is also the enum's zero
            /// value, so the result is the same either way.
            /// </summary>
            public ConnectionSetting()
            {
                Name = null;
                Index = -1;
                Kind = DeviceInfo.ConnectionSetting.LinkKind.Serial;
            }
        }

        private DeviceRecord primary;
        public DeviceRecord Primary
        {
            get
            {
                return this.primary;
            }

            set
            {
                this.primary = value;
            }
        }

        private DeviceRecord[] items;
        public DeviceRecord[] Items
        {
            get
            {
                return this.items;
            }

            set
            {
                this.items = value;
            }
        }

        private ConnectionSetting[] settings;
        public ConnectionSetting[] Settings
        {
            get
            {
                return this.settings;
            }

            set
            {
                this.settings = value;
            }
        }

        public DeviceInfo()
        {
            Primary = null;
            Items = null;
            Settings = null;
        }
    }
}
