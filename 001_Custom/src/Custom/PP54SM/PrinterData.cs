/*
 * Holds printer state (an init flag, a numeric identifier, a feature flag table, firmware release
 * text and a configuration object) and plugs into .NET ISerializable serialization. The
 * parameterless constructor calls Init, leaves the configuration null and creates an empty
 * StatusFlags table. On save, the formatter calls GetObjectData, which hands off to
 * Serialize_Save. On load, it calls the SerializationInfo constructor, which hands off to
 * Serialize_Load. Each step writes entry and exit lines to LogWorker.
 */
using System;
using System.Runtime.Serialization;
using App.Logging;

namespace Custom.PP54SM
{
    [Serializable]
    // this is the class of data we save and load from the printer - it must implement the serializable interface if we wish to take advantage of the .NET serialization feature
    internal sealed class PrinterData : ISerializable
    {
        private bool printerAlreadyInit;
        private ulong printerGsi;
        private StatusFlags features;
        private string printerFwRel;
        /// <summary>
        /// Stays null after the parameterless constructor until the application assigns a
        /// configuration.
        /// </summary>
        private PrinterState dataConfiguration;

        public bool PrinterAlreadyInit
        {
            get
            {
                return printerAlreadyInit;
            }

            set
            {
                printerAlreadyInit = value;
            }
        }

        public ulong PrinterGSI
        {
            get
            {
                return printerGsi;
            }

            set
            {
                printerGsi = value;
            }
        }

        public StatusFlags Features
        {
            get
            {
                return features;
            }

            set
            {
                features = value;
            }
        }

        public string PrinterFWRel
        {
            get
            {
                return printerFwRel;
            }

            set
            {
                printerFwRel = value;
            }
        }

        public PrinterState DataConfiguration
        {
            get
            {
                return dataConfiguration;
            }

            set
            {
                dataConfiguration = value;
            }
        }

        public PrinterData()
        {
            // initialize to known values
            this.Init();

            // set default config info (we expect to be overwritten by app)
            this.DataConfiguration = null;

            // create our feature table
            this.Features = new StatusFlags();
        }

        public void Init()
        {

        }

        /// <summary>
        /// The formatter calls this ISerializable member when saving. Whatever Serialize_Save adds
        /// to info is exactly what gets stored.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, "PrinterData::GetObjectData()");

            this.Serialize_Save(info, ctxt);

            LogWorker.Write(LogWorker.Current(), LogWorker.Category, "PrinterData::GetObjectData() Exit");
        }

        private void Serialize_Save(SerializationInfo info, StreamingContext ctxt)
        {
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, "PrinterData::Serialize_Save()");
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, "PrinterData::Serialize_Save() Exit");
        }

        /// <summary>
        /// The formatter finds this constructor by its signature when loading. It does not chain to
        /// the parameterless constructor, so Init is not run and Features is not created here. Any
        /// field needed after loading must be set in Serialize_Load.
        /// </summary>
        public PrinterData(SerializationInfo info, StreamingContext ctxt)
        {
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, "PrinterData::PrinterData(SerializationInfo info, StreamingContext ctxt)");

            this.Serialize_Load(info, ctxt);

            LogWorker.Write(LogWorker.Current(), LogWorker.Category, "PrinterData::PrinterData(SerializationInfo info, StreamingContext ctxt) Exit");
        }

        /// <summary>
        /// Reads from info must use the same names and types that Serialize_Save writes.
        /// </summary>
        private void Serialize_Load(SerializationInfo info, StreamingContext ctxt)
        {
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, "PrinterData::Serialize_Load()");
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, "PrinterData::Serialize_Load() Exit");
        }
    }
}
