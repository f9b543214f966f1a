using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Custom.PP54SM;
using Custom.PP54SM.CommunicationPorts;

namespace App.Logging
{
    internal class ConfigBase
    {
        public byte Priority { get; set; }

        public string Label { get; set; }
    }

    internal sealed class BinaryPayload : ConfigBase
    {
        /// <summary>
        /// This hides the inherited string Label, so code that sees the object as ConfigBase reads
        /// a different value.
        /// </summary>
        public string Label { get; set; }

        public byte[] Payload { get; set; }
    }

    internal sealed class PageImage : ConfigBase
    {
        public string Title { get; set; }

        /// <summary>
        /// This hides the inherited string Label with a Bitmap, so ConfigBase.Label and this
        /// property are separate values.
        /// </summary>
        public System.Drawing.Bitmap Label { get; set; }
      
        public System.Drawing.Imaging.ImageFormat Format { get; set; }
    }

    internal sealed class LabelText : ConfigBase
    {
        public string Text { get; set; }
    }

    internal sealed class EntryTable
    {
        public static StatusEntry[] Entries { get; set; }

        /// <summary>
        /// Builds the entry table from all printer error codes and their descriptions,
        /// then replaces or adds the given entries by their code.
        /// </summary>
        public static void MergeEntries(StatusEntry[] overrides)
        {
            List<StatusEntry> table = new List<StatusEntry>();
            foreach (GalriToErrorException.ReturnPrinterError error in Enum.GetValues(typeof(GalriToErrorException.ReturnPrinterError)))
            {
                StatusEntry entry = new StatusEntry((int)error, EnumDescriptions.GetDescription(error));
                table.Add(entry);
            }
            // A null array leaves only the built-in error codes; an empty array gives the same
            // result.
            if (overrides != null)
            {
                for (int i = 0; i < overrides.Length; i++)
                {
                    // Only the first match is replaced; a code repeated in the input replaces its
                    // own earlier override, so the last occurrence wins.
                    int index = -1;
                    for (int j = 0; j < table.Count; j++)
                    {
                        if (table[j].Code == overrides[i].Code)
                        {
                            index = j;
                            break;
                        }
                    }
                    if (index == -1)
                    {
                        // A fresh copy is stored so later changes to the caller's entries don't
                        // alter the table.
                        StatusEntry entry = new StatusEntry(overrides[i].Code, overrides[i].Description);
                        table.Add(entry);
                    }
                    else
                    {
                        // Remove-then-append means a replaced code moves to the end of the table
                        // instead of keeping its position, so table order is built-in codes first,
                        // then overrides and new codes in input order.
                        table.RemoveAt(index);
                        StatusEntry entry = new StatusEntry(overrides[i].Code, overrides[i].Description);
                        table.Add(entry);
                    }
                }
            }
            // Entries stays null until this runs, and FindName reads it without a null check, so
            // this must be called before any lookup.
            Entries = table.ToArray();
        }

        /// <summary>
        /// Get the status message for the current status code
        /// </summary>
        /// <returns>Return the description stored for the status code</returns>
        public static string FindName(int code)
        {
            // Linear scan returns the first entry with the code; MergeEntries keeps codes unique,
            // so that is the only one.
            for (int i = 0; i < Entries.Length; i++)
            {
                if (Entries[i].Code == code)
                {
                    return Entries[i].Description;
                }
            }
            // Unknown codes still give a usable string, e.g. code 42 gives "err_42", so callers
            // never get null here.
            return ("err_" + code.ToString());
        }
    }

    internal sealed class StatusEntry
    {
        private int code;

        private string description;

        public int Code
        {
            get
            {
                return code;
            }

            set
            {
                code = value;
            }
        }

        /// <returns>Returns description of the printer status</returns>
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        public StatusEntry()
        {
            
            // -1 marks an entry with no code.
            this.Code = -1;
            this.Description = null;
        }

        /// <summary>
        /// Class constructor to set the status code and its status message 
        /// </summary>
        public StatusEntry(int code, string description)
        {
            Code = code;
            Description = description;
        }
    }

    /// <summary>
    /// Common constants and static values that are used during the code flow are listed
    /// </summary>
    internal static class SerialConstants
    {
        public static readonly Tuple<int, double>[] ScaleTable = new Tuple<int, double>[]{(new Tuple<int, double>(568, (0.25)))};

        /// <summary>
        /// Common baud rates of the serial communication
        /// </summary>
        public static readonly uint[] BaudRates = new uint[]{115200, 9600, 38400, 19200, 57600};

        public static readonly byte DefaultDataBits = 6;

        public enum StatusCode
        {
            None,


            /// <summary>
            /// Status_STOP
            /// </summary>
            [Description("STATUS_STOP")]
            Stop,

            /// <summary>
            /// Status_START
            /// </summary>
            [Description("STATUS_START")]
            Start,

            /// <summary>
            /// SLEEP
            /// </summary>
            [Description("SLEEP")]
            Sleep
        }

        public static readonly byte DefaultTimeout = 21;
    }
}
