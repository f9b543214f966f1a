/*
 * Builds a static table of printer event codes and their descriptions from the ReturnPrinterEvent
 * enum, then looks up a code's description in it. Records starts null and FindDescription reads
 * its Length, so LoadRecords must run before any lookup. Each call to LoadRecords replaces the
 * whole array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace App.Logging
{
    internal sealed class EventRecordStore
    {
        /// <summary>
        /// Shared by every caller through Records, and null until LoadRecords or the setter assigns
        /// it.
        /// </summary>
        static EventRecord[] oMyPrinterEvents;

        internal static EventRecord[] Records
        {
            get { return oMyPrinterEvents; }
            set { oMyPrinterEvents = value; }
        }

        internal static void LoadRecords()
        {
            Int32 val;
            EventRecord oPrinterEvent;
            List<EventRecord> oListPrinterEvent = new List<EventRecord>();

            // Enum.GetValues yields the members ordered by value, so the table runs 1, 2, 3, 5 and
            // so on up to 65535. Each entry pairs the integer value with the text that
            // GetDescription returns for that member.
            foreach (Custom.PP54SM.Events.GenericEventArgs.ReturnPrinterEvent se in Enum.GetValues(typeof(Custom.PP54SM.Events.GenericEventArgs.ReturnPrinterEvent)))
            {
                val = (Int32)se;

                oPrinterEvent = new EventRecord(val, se.GetDescription());

                oListPrinterEvent.Add(oPrinterEvent);
            }

            Records = oListPrinterEvent.ToArray();
        }

        internal static string FindDescription(Int32 evtNumber)
        {
            // Linear scan that returns the first matching code. The enum's values are distinct, so
            // at most one entry can match.
            for (int iEvents = 0; iEvents < Records.Length; iEvents++)
                if (Records[iEvents].Code == evtNumber)
                    return Records[iEvents].Description;

            // A code missing from the table, such as 4 or 0, falls through to this message: 4
            // gives "Printer event not recognized = 4".
            return string.Format("Printer event not recognized = {0}", evtNumber);
        }
        
    }

    internal sealed class EventRecord
    {
        int iPrinterEventValue;
        string sPrinterEventDescriptionValue;

        public int Code
        {
            get { return this.iPrinterEventValue; }
            set { this.iPrinterEventValue = value; }
        }

        public string Description
        {
            get { return this.sPrinterEventDescriptionValue; }
            set { this.sPrinterEventDescriptionValue = value; }
        }

        /// <summary>
        /// Marks an empty record with code -1, a value that no ReturnPrinterEvent member uses.
        /// </summary>
        public EventRecord()
        {
            Code = -1;
            Description = null;
        }

        public EventRecord(int EvNumb, string sEvDesc)
        {
            Code = EvNumb;
            Description = sEvDesc;
        }
    }
}
