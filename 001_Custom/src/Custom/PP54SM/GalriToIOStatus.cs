/*
 * Turns a two-byte status array into named flags: byte 0 holds five input bits and byte 1 four
 * output bits. Every accessor masks one bit from the stored buffer on each call, so no value is
 * cached.
 */
using System.IO.Ports;

namespace Custom.PP54SM
{
    public partial class GalriToIOStatus
    {
        #region Constructor
        
        public GalriToIOStatus(byte[] IOStatus)
        {
            // The array is handed to the buffer as given; the accessors index positions 0 and 1,
            // so it needs at least two bytes.
            this.m_IOStatus.Bytes = IOStatus;
        }
        #endregion

        #region Private Fields
        // Input Status
        Communication.CommPortSettings.ByteBuffer m_IOStatus = new Custom.PP54SM.Communication.CommPortSettings.ByteBuffer();
        #endregion

        #region Public Accessors
        // This class bring the status from the internal variables to public accessors.

        //Inputs
        public bool INPUT_1
        {
            get
            {
                // For a first byte of 0x05, INPUT_1 and INPUT_3 are true.
                return ((this.m_IOStatus.Bytes[0] & 0x01) != 0);
            }
        }
        public bool INPUT_2
        {
            get
            {
                return ((this.m_IOStatus.Bytes[0] & 0x02) != 0);
            }
        }
        public bool INPUT_3
        {
            get
            {
                return ((this.m_IOStatus.Bytes[0] & 0x04) != 0);
            }
        }
        public bool INPUT_4
        {
            get
            {
                return ((this.m_IOStatus.Bytes[0] & 0x08) != 0);
            }
        }
        public bool INPUT_5
        {
            get
            {
                // Bits 0x20 to 0x80 of byte 0 are never read.
                return ((this.m_IOStatus.Bytes[0] & 0x10) != 0);
            }
        }
        //Outputs
        public bool OUTPUT_1
        {
            get
            {
                // Outputs use byte 1 with the same masks, so 0x0A sets OUTPUT_2 and OUTPUT_4.
                return ((this.m_IOStatus.Bytes[1] & 0x01) != 0);
            }
        }
        public bool OUTPUT_2
        {
            get
            {
                return ((this.m_IOStatus.Bytes[1] & 0x02) != 0);
            }
        }
        public bool OUTPUT_3
        {
            get
            {
                return ((this.m_IOStatus.Bytes[1] & 0x04) != 0);
            }
        }
        public bool OUTPUT_4
        {
            get
            {
                return ((this.m_IOStatus.Bytes[1] & 0x08) != 0);
            }
        }
        #endregion
    }
}
