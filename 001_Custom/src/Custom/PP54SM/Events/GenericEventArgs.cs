/*
 * Carries a printer event as a number, a description or both, and defines the event codes the
 * printer can report. Each of those codes has its display text in a Description attribute.
 * EventRecordStore reads these values and texts to build its lookup table.
 */
using System;
using System.Linq;

namespace Custom.PP54SM.Events
{
    public class GenericEventArgs : EventArgs
    {
        #region variables

        private string evDescValue;
        private int evNumValue;

        #endregion

        /// <summary>
        /// Member values are the raw event numbers, and 4 is not assigned. An unknown number
        /// therefore gets the fallback text in FindDescription.
        /// </summary>
        public enum ReturnPrinterEvent
        {
            [System.ComponentModel.Description("No barcode acquired")]
            NO_BARCODE_ACQUIRED = 1,
            [System.ComponentModel.Description("Barcode found from Top CIS")]
            BARCODE_FOUND_TOP = 2,
            [System.ComponentModel.Description("Barcode found from Bottom CIS")]
            BARCODE_FOUND_BOTTOM = 3,
            [System.ComponentModel.Description("The ticket was taken by the user")]
            TICKET_TAKEN = 5,
            [System.ComponentModel.Description("Ticket loaded")]
            TICKET_LOADED = 6,
            [System.ComponentModel.Description("Ticket lean on frontal input")]
            TICKET_LEAN_FRONTAL = 7,
            [System.ComponentModel.Description("Reset from command")]
            RESET_FROM_COMMAND = 8,
            [System.ComponentModel.Description("Reset from power fail")]
            RESET_FROM_POWER_FAIL = 9,
            [System.ComponentModel.Description("Alarm occurred")]
            ALARM_OCCURED = 10,
            /// <summary>
            /// CONNECTION_LOST stands apart from the small codes at 65535, the largest value an
            /// unsigned 16-bit field can hold.
            /// </summary>
            [System.ComponentModel.Description("Connection lost")]
            CONNECTION_LOST = 65535
        }

        public string EventDescription
        {
            get { return this.evDescValue; }
            set { this.evDescValue = value; }
        }

        public int EventNumber
        {
            get { return this.evNumValue; }
            set { this.evNumValue = value; }
        }

        /// <summary>
        /// Sets only the description, so EventNumber keeps its default of 0, which matches no
        /// ReturnPrinterEvent member.
        /// </summary>
        public GenericEventArgs(string sts)
        {
            this.EventDescription = sts;
        }

        /// <summary>
        /// Sets only the number and leaves EventDescription null. Passing the number to
        /// EventRecordStore.FindDescription turns it into text.
        /// </summary>
        public GenericEventArgs(int ists)
        {
            this.EventNumber = ists;
        }

        /// <summary>
        /// Sets both fields, so a handler gets the code and its text without a lookup.
        /// </summary>
        public GenericEventArgs(int EvNumb, string EvDesc)
        {
            EventNumber = EvNumb;
            EventDescription = EvDesc;
        }
    }
}
