using System;
using System.Linq;

namespace Calrefen.ID
{
    /// <summary>
    /// This enumeration provides bit values for common perform types. To define and execute user defined perform types, please use string syntax.
    /// </summary>
    [Flags]
    public enum PerformType : UInt32
    {
        /// <summary>
        /// No reading step selected.
        /// </summary>
        None = 0,

        /// <summary>
        /// Machine Readable Zone, yellow section with barcode for ICAO compliant ID cards
        /// </summary>
        MRZ = 0x1,

        /// <summary>
        /// Optical Character Recognition, responsible for reading the human readable texts on ID cards
        /// </summary>
        OCR = 0x2,

        /// <summary>
        /// Human readable texts on ID cards
        /// </summary>
        VIZ = 0x2,

        /// <summary>
        /// Standalone read of barcode, see <see cref="IDCollect.SetBCFormats"/>
        /// </summary>
        BC = 0x4,

        /// <summary>
        /// Chip, most significant read of DocReaderChip only available with appropriate device
        /// </summary>
        Chip = 0x8,

        /// <summary>
        /// Document properties
        /// </summary>
        DOC = 0x10,

        /// <summary>
        /// Generic data reader
        /// </summary>
        Generic = 0x20, //has to be 20

        /// <summary>
        /// Read info fields for ID card meta data
        /// </summary>
        Info = 0x40,

        /// <summary>
        /// Read image abstracts for ID cards
        /// </summary>
        Image = 0x100,

        /// <summary>
        /// Read images of barcodes on ID cards
        /// </summary>
        BCImage = 0x200,

        /// <summary>
        /// Read images of the chip of an ID card
        /// </summary>
        ChipImage = 0x400,

        /// <summary>
        /// Pack of all PerformTypes for normal "Collect data" use case. <see cref="PerformType.FullIDCollect"/>
        /// </summary>
        FullIDCollect = 0x7FF,

        /// <summary>
        /// Read Authentication Level One. This AuthenticationLevel1 is directly fetchable. <see cref="PerformType.AuthenticationLevel2"/> and <see cref="PerformType.AuthenticationTotal"/>
        /// </summary>
        AuthenticationLevel1 = 0x10000,

        /// <summary>
        /// Read Authentication Level Two. This AuthenticationLevel2 is directly fetchable. <see cref="PerformType.AuthenticationLevel1"/> and <see cref="PerformType.AuthenticationTotal"/>
        /// </summary>
        AuthenticationLevel2 = 0x20000,

        /// <summary>
        /// Read Authentication Level Two. Only relevant combined with <see cref="PerformType.AuthenticationLevel2"/>
        /// </summary>
        AuthenticationTotal = 0x100000,

        /// <summary>
        /// Read miscellaneous data and rough classification from ID card, also special device state before image capture
        /// </summary>
        ImageCapture_0 = 0x1000000,

        /// <summary>
        /// Read miscellaneous data and fine classification from ID card, final state before image capture
        /// <seealso cref="IDCollect.FinishDocClassification"/>
        /// </summary>
        ImageCapture_1 = 0x2000000,

        /// <summary>
        /// Shortcut if all perform types are required
        /// </summary>
        All = 0xFFFFFFFF,
    }
}
