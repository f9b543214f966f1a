/*
 * Holds one barcode result: its CybeNix.BarcodeTypes type, a raw byte buffer, an integer quality
 * and an array of WPF points. These are plain properties with no checks or copying, so the buffer
 * and points arrays are shared by reference with whoever set them.
 */
using System;

using Custom.PP54SM;
using Custom.PP54SM.Communication;
using System.Windows;

namespace Custom.PP54SM
{
    public class BarcodeData
    {
        private CybeNix.BarcodeTypes type;
        public CybeNix.BarcodeTypes Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        private byte[] buffer;
        public byte[] Buffer
        {
            get { return this.buffer; }
            set { this.buffer = value; }
        }
        private int quality;
        public int Quality
        {
            get { return this.quality; }
            set { this.quality = value; }
        }
        private System.Windows.Point[] points;
        public System.Windows.Point[] Points
        {
            get { return this.points; }
            set { this.points = value; }
        }
    }
}
