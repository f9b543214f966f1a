/*
 * Defines two exception types that carry a device error code alongside a description string, plus
 * enums that list the codes with Description attributes. Construction is internal, so only code in
 * this assembly raises them; callers read CErrorCode and StrErrorDescription. Each description
 * field starts from a decoded initializer value, and most constructors replace it with another
 * decoded value, with the message argument, or with the name found for the code.
 * GalriToErrorException holds a plain int code, while CybeNixException holds a CybeNixError value
 * whose description also supplies the exception message.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using App.Logging;
using ByteConverter = App.Logging.ByteConverter;

/*! @file */


namespace Custom.PP54SM
{
    /// <summary>GalriToErrorException class
    /// Exception Class for the low level lib. All exceptions that are related to the 
    /// communication layer throw this exception.
    /// </summary>
    /// Date: 20/06/2025
    public class GalriToErrorException : System.Exception
    {
        /// <summary>
        /// Raw code with no range check. It stays 0 unless the (int), (int, string) or (string,
        /// Exception, int) constructor sets it, so 0 means either ERR_NO or that no code was given;
        /// being internal, other types in the assembly may also write it.
        /// </summary>
        internal int ErrorCodeValue;
        /// <summary>Get the error code of the exception raised in the low level lib</summary>
        /// <value>integer value with the error code. GalriToErrorException.ReturnPrinterError</value>
        /// <returns>integer error code value</returns>
        /// Date: 20/06/2025
        public int CErrorCode
        {
            get { return ErrorCodeValue; }
        }

        /// <summary>Get the description for the error code</summary>
        /// <value>Returns a string object describing the error type</value>
        /// <returns>Returns a string from the available ones predefined</returns>
        /// Date: 20/06/2025
        public string StrErrorDescription
        {
            get { return DescriptionText; }
        }

        /// <summary>
        /// Field initializers run before any constructor body, so this is the description the
        /// parameterless constructor keeps and the one every other constructor overwrites.
        /// </summary>
        internal string DescriptionText = GalriToIOStatus.DecodeString(1334952504, '\u0089', 0);

        #region "Constructors"
        /// <summary>
        /// Leaves the base default message, code 0 and the initializer description.
        /// </summary>
        internal GalriToErrorException() { }

        internal GalriToErrorException(string s) : base(s)
        {
            // The message s goes only to the base Message; StrErrorDescription gets this decoded
            // value instead.
            DescriptionText = GalriToIOStatus.DecodeString(1334952508, 'U', 4);
        }

        internal GalriToErrorException(string s, Exception e) : base(s, e)
        {
            DescriptionText = GalriToIOStatus.DecodeString(1334952504, 'Y', 0);
        }

        internal GalriToErrorException(string s, Exception e, int cErr) : base(s, e)
        {
            // This decoded value is replaced by s right after, so StrErrorDescription ends up
            // equal to the message passed in, and cErr becomes CErrorCode.
            DescriptionText = GalriToIOStatus.DecodeString(1334952507, '\u00C1', 3);
            ErrorCodeValue = cErr;
            DescriptionText = s;
        }

        /// <summary>
        /// Message and description both come from EntryTable.FindName for the same code, so
        /// constructing with 3 stores 3 in CErrorCode and uses that one looked-up text for both
        /// Message and StrErrorDescription.
        /// </summary>
        internal GalriToErrorException(int e) : base(EntryTable.FindName(e))
        {
            ErrorCodeValue = e;
            DescriptionText = EntryTable.FindName(e);
        }

        internal GalriToErrorException(int e, string s) : base(s)
        {
            // As in the three-argument constructor, s overwrites this value, so Message and
            // StrErrorDescription are both s while e becomes CErrorCode.
            DescriptionText = GalriToIOStatus.DecodeString(1334952507, '\u00DE', 3);
            ErrorCodeValue = e;
            DescriptionText = s;
        }

        /// <summary>
        /// Reads nothing from info, so a deserialized instance reports code 0 and this decoded
        /// description regardless of what was serialized.
        /// </summary>
        protected GalriToErrorException(SerializationInfo info, StreamingContext context)
        {
            DescriptionText = GalriToIOStatus.DecodeString(1334952504, '\u00D9', 0);
        }
        #endregion

        #region "Emums"
        /// <summary>Enumerator containing the list of errors returned by the library</summary>
        /// Date: 20/06/2025
        public enum ReturnPrinterError
        {
            /// <summary>
            /// Values are sparse: 0 to 17, then 30 to 37, then 128. Because CErrorCode is a plain
            /// int, a code outside these still fits and simply has no named member.
            /// </summary>
            [Description("No error")]
            ERR_NO = 0,
            [Description("Error in parameters of the command")]
            ERR_COMMAND_PARAMETER = 1,
            [Description("The device is not ready to process commands because is making other operations such as:another command already in progress an internal operation is executed such as InitComm command or reset command.")]
            ERR_PRINTER_NOT_READY = 2,
            [Description("Paper feeder empty")]
            ERR_TICKET_FEEDER_EMPTY = 3,
            [Description("Do not run the command because the ticket is present")]
            ERR_TICKET_PRESENT = 4,
            [Description("Do not run the command because the ticket is not present")]
            ERR_TICKET_NOT_PRESENT = 5,
            [Description("There is a ticket in a parking slot")]
            ERR_PARKING_SLOT_NOT_EMPTY = 6,
            [Description("There is no ticket in a parking slot. The parking slot is empty")]
            ERR_PARKING_SLOT_EMPTY = 7,
            [Description("The device is already reading a ticket. In this state, you can stop the reading operation")]
            ERR_READING_IN_PROGRESS = 8,
            [Description("The device is not reading anything because is not in the reading process.")]
            ERR_READING_NOT_IN_PROGRESS = 9,
            [Description("There is an alert in the byte of Alarms status because one or more bits are active.")]
            ERR_ALARM_IN_PROGRESS = 10,
            [Description("The RFID ticket is in reading position.")]
            ERR_TICKET_RFID_READING = 11,
            [Description("The RFID ticket is not in the reading position.")]
            ERR_TICKET_RFID_NOT_READING = 12,
            [Description("A script is running or there is a script in execution.")]
            ERR_SCRIPT_IN_PROGRESS = 13,
            [Description("The command sent does not exist.")]
            ERR_UNKNOWN_COMMAND = 14,
            [Description("The command sent is not available because one or more options are not mounted.")]
            ERR_COMMAND_NOT_AVAILABLE = 15,
            [Description("Generic error during command execution.")]
            ERR_COMMAND_ERROR = 16,
            [Description("Feeder already Selected.")]
            ERR_FEEDER_ALREADY_SELECTED = 17,
            [Description("Error in the layout file such as error in the declaration of the field.")]
            ERR_LAYOUT_FIELD = 30,
            [Description("Error in the layout file such as incorrect data field received.")]
            ERR_INCORRECT_DATA_FIELD = 31,
            [Description("The device detects an error because the layout file is missing.")]
            ERR_LAYOUT_MISSING = 32,
            [Description("The device detects an error there is no more space in the internal memory of the device to save the file.")]
            ERR_OUT_OF_MEMORY = 33,
            [Description("Error during the data download.")]
            ERR_OBJECT_ERROR_DOWNLOAD = 34,
            [Description("Error during the object deletion.")]
            ERR_OBJECT_ERROR_DELETE = 35,
            [Description("Maximum number of ticket data files reached, The buffer must be clean with a print command.")]
            ERR_TICKET_CAPACITY_REACHED = 36,
            [Description("The device can’t print, ticket data is missing.")]
            ERR_TICKET_DATA_MISSING = 37,
            [Description("A data field exceeds the print area limits.")]
            ERR_DATA_FIELD_OUT_OF_PRINT_AREA = 128
        }
        #endregion

    }


    /// <summary> CybeNixException exception Class</summary>
    /// Date: 20/06/2025
    public partial class CybeNixException : System.Exception
    {
        /// <summary>
        /// Stays at its default ERR_NO (0) for every constructor except the one taking a
        /// CybeNixError.
        /// </summary>
        private CybeNixError errorCode;
        /// <summary>Returns the error code of the exception</summary>
        /// <value>CybeNixError enumeration value</value>
        /// <returns>CybeNixError enumeration value</returns>
        /// Date: 20/06/2025
        public CybeNixError CErrorCode
        {
            get { return errorCode; }
        }

        /// <summary>Returns a string object describing the error code</summary>
        /// <value>String value</value>
        /// <returns>String object containing an error description </returns>
        /// Date: 20/06/2025
        public string StrErrorDescription
        {
            get { return descriptionText; }
        }

        /// <summary>
        /// Initial description, kept only by the parameterless constructor; the others overwrite
        /// it.
        /// </summary>
        private string descriptionText = GalriToIOStatus.DecodeString(1334952508, 't', 4);

        #region "Constructors"
        internal CybeNixException() { }

        internal CybeNixException(string s) : base(s)
        {
            // The message s reaches only the base Message; the description is replaced by this
            // decoded value.
            descriptionText = GalriToIOStatus.DecodeString(1334952508, 'M', 4);
        }

        internal CybeNixException(string s, Exception e) : base(s, e)
        {
            descriptionText = GalriToIOStatus.DecodeString(1334952511, '7', 7);
        }

        /// <summary>
        /// The roles of the text swap here: the base Message is ByteConverter.GetDescription(cErr),
        /// while s becomes StrErrorDescription. For example, ERR_TIMEOUT_EXPIRED with s "read
        /// failed" gives CErrorCode 11 and StrErrorDescription "read failed", with Message taken
        /// from GetDescription.
        /// </summary>
        internal CybeNixException(string s, Exception e, CybeNixError cErr) : base(ByteConverter.GetDescription(cErr), e)
        {
            errorCode = cErr;
            descriptionText = s;
        }

        protected CybeNixException(SerializationInfo info, StreamingContext context)
        {
            // Reads nothing from info, so a deserialized instance reports ERR_NO and this decoded
            // description.
            descriptionText = GalriToIOStatus.DecodeString(1334952506, '\u00F6', 2);
        }

        #endregion

        #region "Types"

        /// <summary>CybeNixError enumerator</summary>
        /// Date: 20/06/2025
        /// <remarks>Error Enumerator</remarks>
        public enum CybeNixError
        {
            /// <summary>
            /// Codes 0 to 11 are contiguous and ERR_APINOTSUP is 20, so casting an int from 12 to
            /// 19 yields a CybeNixError value with no named member.
            /// </summary>
            [Description("No error")]
            ERR_NO = 0,
            [Description("Communication error (checksum)")]
            ERR_CHECKSUM = 1,
            [Description("Communication error (package)")]
            ERR_PACKAGE = 2,
            [Description("Save XML Error")]
            ERR_SAVEXMLFILE = 3,
            [Description("Load XML Error")]
            ERR_LOADXMLFILE = 4,
            [Description("Printer not available")]
            ERR_PRNNOTFOUND = 5,
            [Description("Printer not supported")]
            ERR_PRNTNOTSUP = 6,
            [Description("File not exists")]
            ERR_FILENOTEXISTS = 7,
            [Description("Communication Error")]
            ERR_COMMUNICATION = 8,
            [Description("Communication error (init)")]
            ERR_INIT = 9,
            [Description("Parameter not ok")]
            ERR_COMMANDPAR = 10,
            [Description("Timeout expired")]
            ERR_TIMEOUT_EXPIRED = 11,
            [Description("The function called is not supported by this model")]
            ERR_APINOTSUP = 20
        }

        #endregion

    }
}
