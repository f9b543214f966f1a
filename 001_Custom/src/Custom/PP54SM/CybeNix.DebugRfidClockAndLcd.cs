/*
 * Wraps printer commands for debug mode, RFID pass-through, the clock/calendar and the LCD on the
 * partial CybeNix class. Each method writes a start entry and a detail entry holding its
 * arguments. It then forwards the request to the matching PrnCom_ method on landaBex, passing the
 * shared commLayer, printerData and comunicationPort fields, and checks the returned CommResult.
 * On failure it rethrows the carried exception when its exact type is CybeNixException or
 * GalriToErrorException, and otherwise throws a new CybeNixException. A closing log entry is
 * written only after success, and ReadDateTime alone returns data, taken from the result object.
 */
using System;
using System.IO.Ports;
using System.IO;
using Custom.PP54SM.Printer;
using System.Drawing.Imaging;
using Custom.PP54SM.CommunicationPorts;
using Custom.PP54SM.Communication;
using System.Runtime;
using App.Logging;


namespace Custom.PP54SM
{
    /// <summary>
    /// Represent a PP54 printer.
    /// </summary>
    public partial class CybeNix
    {
        //************SET DEBUG FEATURES***************
        //
        // Summary:
        //     Sets a specific debug mode in the printer.
        //
        // Parameters:
        //   debugMode: byte
        //     Allowed values indicated in the print command specification
        public void SetDebugFeatures(byte debugMode)
        {
            // debugMode is forwarded unchanged, with no range check here, so any byte value
            // reaches the PrnCom_ call.
            CommResult comStatus;
            // The start entry goes to the general category, while the argument goes into a
            // separate detail entry in the next call.
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952596, '\u0015', 3));
            // debugMode is appended by string concatenation, so a value of 5 is logged as the
            // decimal text 5 after the label.
            LogWorker.Write(LogWorker.Current(), LogWorker.DetailCategory, GalriToStatus.LookupCachedString('ò', typeof(LogSource), 4, 2074027571) + debugMode);

            // The three connection fields are shared by every command in this class, so all of
            // them must be set up before any of these methods is called.
            comStatus = this.landaBex.PrnCom_SetDebugFeatures(commLayer, printerData, comunicationPort, debugMode);
            // A failed result never returns normally, because every branch below throws.
            if (!comStatus.isSuccessful)
            {
                // A failure that carries no exception still ends in a throw, a bare
                // CybeNixException, so callers see every failure as an exception and never as a
                // return value.
                if (comStatus.exception != null)
                {
                    // The type test is exact, not "is": a subclass of CybeNixException or
                    // GalriToErrorException falls through to the last branch and is replaced by a
                    // new CybeNixException, losing its details.
                    if (comStatus.exception.GetType() == typeof(CybeNixException))
                        throw (CybeNixException)comStatus.exception;
                    else if (comStatus.exception.GetType() == typeof(GalriToErrorException))
                        throw (GalriToErrorException)comStatus.exception;
                    else
                        throw new CybeNixException();
                }
                else
                    throw new CybeNixException();
            }
            // This completion entry is reached only when the command succeeded, because every
            // failure path above throws first.
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, CommPortSettings.ResolveStringEntry(0, 291403742, '\u009F', 'I'));
        }

        //*****************ENABLE/DISABLE RFID FEATURES************

        public void EnableRFIDPassThrough()
        {
            // This method takes no arguments, so its detail entry carries only a fixed label.
            CommResult comStatus;
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952597, 'E', 2));
            LogWorker.Write(LogWorker.Current(), LogWorker.DetailCategory, ComPortUsb.Create(800650481, null, 0));

            // The method records no pass-through state of its own; whether pass-through is on
            // depends only on what the printer did with the command.
            comStatus = this.landaBex.PrnCom_EnableRFIDPassThrough(commLayer, printerData, comunicationPort);
            if (!comStatus.isSuccessful)
            {
                if (comStatus.exception != null)
                {
                    // The failure mapping matches SetDebugFeatures: only the two exact exception
                    // types are rethrown as they are, and anything else is replaced.
                    if (comStatus.exception.GetType() == typeof(CybeNixException))
                        throw (CybeNixException)comStatus.exception;
                    else if (comStatus.exception.GetType() == typeof(GalriToErrorException))
                        throw (GalriToErrorException)comStatus.exception;
                    else
                        throw new CybeNixException();
                }
                else
                    throw new CybeNixException();
            }
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, CommPortSettings.ResolveStringEntry(4, 291403738, 'd', '\u009E'));
        }

        /// <summary>
        /// This is the counterpart of EnableRFIDPassThrough and differs only in the PrnCom_ call
        /// and the log entries; nothing here checks that pass-through was enabled first.
        /// </summary>
        public void DisableRFIDPassThrough()
        {
            CommResult comStatus;
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952596, '0', 3));
            LogWorker.Write(LogWorker.Current(), LogWorker.DetailCategory, GalriToIOStatus.DecodeString(1334952276, '¼', 6));

            comStatus = this.landaBex.PrnCom_DisableRFIDPassThrough(commLayer, printerData, comunicationPort);
            if (!comStatus.isSuccessful)
            {
                if (comStatus.exception != null)
                {
                    if (comStatus.exception.GetType() == typeof(CybeNixException))
                        throw (CybeNixException)comStatus.exception;
                    else if (comStatus.exception.GetType() == typeof(GalriToErrorException))
                        throw (GalriToErrorException)comStatus.exception;
                    else
                        throw new CybeNixException();
                }
                else
                    throw new CybeNixException();
            }
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, CommPortSettings.ResolveStringEntry(2, 291403740, 'å', '\u001A'));
        }


        /// Reads the printers built-in clock/calendar.
        ///
        /// Parameters:
        ///   datetimeFormat: DateTimeFormat
        ///     Format in wich to read the date and time.
        public byte[] ReadDateTime(DateTimeFormat datetimeFormat)
        {
            // datetime stays null unless the command succeeds, and a failure throws before the
            // return, so the caller gets only what the result object carried.
            byte[] datetime = null;
            CommResult comStatus;
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952598, '8', 1));
            // The format is logged by its enum member name through ToString.
            LogWorker.Write(LogWorker.Current(), LogWorker.DetailCategory, GalriToStatus.LookupCachedLabel(1664755516, 4, 7L) + datetimeFormat.ToString());
            // The format is passed through, so the PrnCom_ call and the printer decide the layout
            // of the returned bytes.
            comStatus = this.landaBex.PrnCom_ReadDateTime(commLayer, printerData, comunicationPort, datetimeFormat);
            if (comStatus.isSuccessful)
            {
                // On success the CommResult exception field carries the payload instead of an
                // error, so it is cast to byte[] here; if that field is null, the method returns
                // null.
                datetime = (byte[])comStatus.exception;
            }
            else
            {
                if (comStatus.exception != null)
                {
                    if (comStatus.exception.GetType() == typeof(CybeNixException))
                        throw (CybeNixException)comStatus.exception;
                    else if (comStatus.exception.GetType() == typeof(GalriToErrorException))
                        throw (GalriToErrorException)comStatus.exception;
                    else
                        throw new CybeNixException();
                }
                else
                    throw new CybeNixException();
            }
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, CommPortSettings.ResolveStringEntry(6, 291403736, '\u009F', 'â'));
            // datetime is returned only after the completion entry above has been written.
            return datetime;
        }

        /// Writes the printers built-in clock/calendar.
        ///
        /// Parameters:
        ///   datetimeFormat: CybeNix.DateTimeFormat
        ///     Format in wich the date time is entered.
        ///   datetime: String
        public void SetDateTime(DateTimeFormat datetimeFormat, String datetime)
        {
            CommResult comStatus;
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952598, ';', 1));
            // The date text and the format name are joined with no separator, so the detail entry
            // shows them run together.
            LogWorker.Write(LogWorker.Current(), LogWorker.DetailCategory, CommPortSettings.ResolveStringEntry(3, 291403198, '"', '\u0098') + datetime + datetimeFormat.ToString());
            // The datetime string is forwarded as given; nothing here parses it or checks that it
            // matches datetimeFormat.
            comStatus = this.landaBex.PrnCom_SetDateTime(commLayer, printerData, comunicationPort, datetimeFormat, datetime);
            if (!comStatus.isSuccessful)
            {
                if (comStatus.exception != null)
                {
                    if (comStatus.exception.GetType() == typeof(CybeNixException))
                        throw (CybeNixException)comStatus.exception;
                    else if (comStatus.exception.GetType() == typeof(GalriToErrorException))
                        throw (GalriToErrorException)comStatus.exception;
                    else
                        throw new CybeNixException();
                }
                else
                    throw new CybeNixException();
            }
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, CommPortSettings.ResolveStringEntry(8, 291403734, '\u008E', '\u0002'));
        }

        //********************LCD FEATURES**********************

        /// <summary>
        /// Clears the LCD.
        /// </summary>
        public void ClearLCD(ClearLCDMode clearLCDMode)
        {
            CommResult comStatus;
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952593, '\u0006', 6));
            // The clear mode is logged by its enum member name.
            LogWorker.Write(LogWorker.Current(), LogWorker.DetailCategory, ComPortUsb.Create(800650261, null, 3) + clearLCDMode.ToString());

            // clearLCDMode is passed through unchanged and selects how the printer clears the
            // display.
            comStatus = this.landaBex.PrnCom_ClearLCD(commLayer, printerData, comunicationPort,clearLCDMode);
            if (!comStatus.isSuccessful)
            {
                if (comStatus.exception != null)
                {
                    if (comStatus.exception.GetType() == typeof(CybeNixException))
                        throw (CybeNixException)comStatus.exception;
                    else if (comStatus.exception.GetType() == typeof(GalriToErrorException))
                        throw (GalriToErrorException)comStatus.exception;
                    else
                        throw new CybeNixException();
                }
                else
                    throw new CybeNixException();
            }
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, CommPortSettings.ResolveStringEntry(5, 291403739, '\u0010', 'ú'));
        }

        /// Writes an ASCII string message on the printer's LCD.
        ///
        /// Parameters:
        ///   messagePosition: CybeNix.LCDMessagePosition
        ///   message: string
        ///
        public void WriteLCDMessage(LCDMessagePosition messagePosition, String message)
        {
            CommResult comStatus;
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952596, '½', 3));
            // The message and the position name are concatenated with no separator in the detail
            // entry.
            LogWorker.Write(LogWorker.Current(), LogWorker.DetailCategory, GalriToIOStatus.DecodeString(1334952380, '\u0086', 2) + message + messagePosition.ToString());

            // The message is forwarded as given, with no length or ASCII check here, so any such
            // limits are left to the PrnCom_ call or the printer.
            comStatus = this.landaBex.PrnCom_WriteLCDMessage(commLayer, printerData, comunicationPort,messagePosition, message);
            if (!comStatus.isSuccessful)
            {
                if (comStatus.exception != null)
                {
                    if (comStatus.exception.GetType() == typeof(CybeNixException))
                        throw (CybeNixException)comStatus.exception;
                    else if (comStatus.exception.GetType() == typeof(GalriToErrorException))
                        throw (GalriToErrorException)comStatus.exception;
                    else
                        throw new CybeNixException();
                }
                else
                    throw new CybeNixException();
            }
            // This completion entry is written only on success, as in the other commands.
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, CommPortSettings.ResolveStringEntry(0, 291403742, '\u0006', 'Ç'));
        }

        /// Sets the LCD contrast.
        ///
        /// Parameters:
        ///   contrast: int
        ///     LCD contrast.
        public void SetLCDContrast(int contrast)
        {
            CommResult comStatus;
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, GalriToIOStatus.DecodeString(1334952599, '*', 0));
            // contrast is appended as decimal text, so 12 is logged as 12.
            LogWorker.Write(LogWorker.Current(), LogWorker.DetailCategory, GalriToStatus.LookupCachedLabel(1664755672, 7, 1L) + contrast);

            // contrast is forwarded with no range check here, so a value such as -1 or 1000
            // reaches the PrnCom_ call unchanged.
            comStatus = this.landaBex.PrnCom_SetLCDContrast(commLayer, printerData, comunicationPort,contrast);
            if (!comStatus.isSuccessful)
            {
                if (comStatus.exception != null)
                {
                    if (comStatus.exception.GetType() == typeof(CybeNixException))
                        throw (CybeNixException)comStatus.exception;
                    else if (comStatus.exception.GetType() == typeof(GalriToErrorException))
                        throw (GalriToErrorException)comStatus.exception;
                    else
                        throw new CybeNixException();
                }
                else
                    throw new CybeNixException();
            }
            // This closing entry is reached only after a successful contrast change; every failure
            // throws before it.
            LogWorker.Write(LogWorker.Current(), LogWorker.Category, CommPortSettings.ResolveStringEntry(4, 291403738, ' ', 'l'));
        }
    }
}
