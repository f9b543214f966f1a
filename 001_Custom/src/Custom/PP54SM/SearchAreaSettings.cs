/*
 * Holds the settings for a barcode search area (reader, region, how many barcodes to look for,
 * position, size, barcode types and timeout) as single bytes, enum values and one flag word. Each
 * public member is set-only, and each numeric setter splits its value into high and low bytes,
 * with 0xFF in both bytes when the value is 65535. Barcode types build up by OR into one 32-bit
 * word, which internal properties slice into bytes. ToString lists the stored fields. Setters can
 * run in any order, and any setter not called leaves its field at zero.
 */
using System;
using App.Logging;
using Custom.PP54SM.Communication;
using Custom.PP54SM.CommunicationPorts;
using Custom.PP54SM.Printer;
using Microsoft.Win32.SafeHandles;


namespace Custom.PP54SM
{
    /// <summary>
    /// This class is used to setup search area properties
    /// </summary>
    public class SearchAreaSettings
    {
        internal CybeNix.CISReader CisReaderField;

        internal CybeNix.SearchArea Region;

        internal CybeNix.NumberOfBarcodesToSearch BarcodeLimit;

        /// <summary>
        /// Each coordinate and size is kept as a high/low byte pair, filled only by the matching
        /// public setter below.
        /// </summary>
        internal byte XPointHigh;

        internal byte XPointLow;

        internal byte YPointHigh;

        internal byte YPointLow;

        internal byte WidthHigh;

        internal byte WidthLow;

        internal byte HeightHigh;

        internal byte HeightLow;

        /// <summary>
        /// Stays 0 until SearchTimeout is set, because the constructor assigns nothing.
        /// </summary>
        internal byte TimeoutByte;

        /// <summary>
        /// Bit flags from CybeNix.BarcodeTypes, combined by AddBarcodeTypeToSearch; starts at 0,
        /// meaning no types added.
        /// </summary>
        internal uint BarcodeTypeFlags;

        /// <summary>
        /// The cast to byte keeps bits 0–7 of the flag word.
        /// </summary>
        internal byte BarcodeTypeLowByte
        {
            get
            {
                return (byte)BarcodeTypeFlags;
            }
        }

        /// <summary>
        /// Shifts by 16 and keeps bits 16–23, for example 0x00123456 gives 0x12.
        /// </summary>
        internal byte BarcodeTypeHighByte
        {
            get
            {
                return (byte)(BarcodeTypeFlags >> 16);
            }
        }

        /// <summary>
        /// Bits 8–15, for example 0x00123456 gives 0x34.
        /// </summary>
        internal byte BarcodeTypeMiddleByte
        {
            get
            {
                return (byte)(BarcodeTypeFlags >> 8);
            }
        }

        /// <summary>
        /// Returns the same bits 0–7 as BarcodeTypeLowByte.
        /// </summary>
        internal byte BarcodeTypeLowestByte
        {
            get
            {
                return (byte)BarcodeTypeFlags;
            }
        }

        /// <summary>
        /// Set-only; the value is readable only through the internal field.
        /// </summary>
        public CybeNix.CISReader CisReader
        {
            set
            {
                CisReaderField = value;
            }
        }

        public CybeNix.SearchArea SearchArea
        {
            set
            {
                Region = value;
            }
        }

        public CybeNix.NumberOfBarcodesToSearch BarcodeToSearch
        {
            set
            {
                BarcodeLimit = value;
            }
        }

        /// <summary>
        /// For example, 300 (0x012C) stores XPointLow 0x2C and XPointHigh 0x01.
        /// </summary>
        public UInt16 SearchAreaXPoint
        {
            set
            {
                XPointLow = 0xFF;
                XPointHigh = 0xFF;
                // Only 65535 fails this test, so it keeps the 0xFF/0xFF pair set just above. Every
                // other value is split normally, including 65280 and above, whose high byte is
                // also 0xFF.
                if (value < ushort.MaxValue)
                {
                    XPointLow = (byte)value;
                    XPointHigh = (byte)(value >> 8);
                }
            }
        }

        public UInt16 SearchAreaYPoint
        {
            set
            {
                YPointLow = 0xFF;
                YPointHigh = 0xFF;
                if (value < ushort.MaxValue)
                {
                    YPointLow = (byte)value;
                    YPointHigh = (byte)(value >> 8);
                }
            }
        }

        public UInt16 SearchAreaWidth
        {
            set
            {
                WidthLow = 0xFF;
                WidthHigh = 0xFF;
                if (value < ushort.MaxValue)
                {
                    WidthLow = (byte)value;
                    WidthHigh = (byte)(value >> 8);
                }
            }
        }

        public UInt16 SearchAreaHeight
        {
            set
            {
                HeightLow = 0xFF;
                HeightHigh = 0xFF;
                if (value < ushort.MaxValue)
                {
                    HeightLow = (byte)value;
                    HeightHigh = (byte)(value >> 8);
                }
            }
        }

        /// <summary>
        /// OR only adds bits, so adding the same type twice changes nothing. No member clears a
        /// type once it is added.
        /// </summary>
        public void AddBarcodeTypeToSearch(CybeNix.BarcodeTypes barcodeType)
        {
            BarcodeTypeFlags |= (uint)barcodeType;
        }

        /// <summary>
        /// Stored as one byte. A value of 255 or more leaves the 0xFF default.
        /// </summary>
        public Int32 SearchTimeout
        {
            set
            {
                TimeoutByte = 0xFF;
                // Compares against the 0xFF just assigned, so only values below 255 are converted,
                // negative ones included.
                if (value < TimeoutByte)
                {
                    TimeoutByte = SerialDevice.ConvertIntToByte(value, 925, 'ώ');
                }
            }
        }

        /// <summary>
        /// Leaves every field at its default: zero bytes, an empty flag word and the enums' zero
        /// values.
        /// </summary>
        public SearchAreaSettings()
        {
        }

        /// <summary>
        /// Builds the text one field at a time, in declaration order. Each piece pairs a label
        /// string from the helper calls with the field's value.
        /// </summary>
        public override string ToString()
        {
            String @as = GalriToIOStatus.DecodeString(1334952496, 'Æ', 8);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(CommPortSettings.ResolveStringEntry(2, 291403562, 'q', 'î'), Pp54Printer.ConvertToString<object>(CisReaderField, 59, '\u0004'), '˝', 719), 789, 830);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(GalriToIOStatus.DecodeString(1334952606, 'Ë', 5), Pp54Printer.ConvertToString<object>(Region, 570, 'ȅ'), 'Ƕ', 484), 765, 726);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(GalriToStatus.LookupCachedString('G', typeof(GalriToErrorException), 5, 2074027481), Pp54Printer.ConvertToString<object>(BarcodeLimit, 526, 'ȱ'), 'ȴ', 550), 529, 570);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(GalriToStatus.LookupCachedLabel(1664754784, 8, 0L), XPointHigh, 'ȫ', 569), 234, 193);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(ComPortUsb.Create(800649220, null, 2), XPointLow, 'Ζ', 900), 962, 1001);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(CommPortSettings.ResolveStringEntry(4, 291403735, '.', 'É'), YPointHigh, '\u0304', 790), 166, 141);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(GalriToIOStatus.DecodeString(1334952586, '·', 5), YPointLow, 'ȱ', 547), 877, 838);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(GalriToStatus.LookupCachedString('\u0094', typeof(SharedHelpers.PrinterStatusType), 4, 2074027298), WidthHigh, 'w', 101), 22, 61);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(GalriToStatus.LookupCachedLabel(1664754696, 8, 4L), WidthLow, '\u0083', 145), 701, 662);
            @as = CommPortSettings.ConcatStrings<string, string>(@as, SerialDevice.FormatString<string, object>(ComPortUsb.Create(800649250, null, 0), HeightHigh, '2', 32), 673, 650);
            // The remaining fields are appended with string.Format directly instead of through the
            // helper calls used above.
            @as += string.Format(CommPortSettings.ResolveStringEntry(0, 291403753, 'f', '\u0096'), HeightLow);
            @as += string.Format(GalriToIOStatus.DecodeString(1334952678, 't', 6), BarcodeTypeLowByte);
            @as += string.Format(GalriToStatus.LookupCachedString('s', typeof(SerialDevice), 1, 2074027314), BarcodeTypeHighByte);
            @as += string.Format(GalriToStatus.LookupCachedLabel(1664754737, 3, 8L), BarcodeTypeMiddleByte);
            @as += string.Format(ComPortUsb.Create(800649282, null, 4), BarcodeTypeLowestByte);
            @as += string.Format(CommPortSettings.ResolveStringEntry(6, 291403761, '\u0011', 'Z'), TimeoutByte);
            // The barcode types appear only as the three byte slices, never as the whole 32-bit
            // word.
            return @as;
        }
    }
}
