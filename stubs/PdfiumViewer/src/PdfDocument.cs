// Stand-in for the PdfiumViewer package (not served here): a loaded PDF that can be printed.
// Plain stand-in: it keeps the bytes and its print document prints no pages.
using System.Drawing.Printing;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        private readonly byte[] _data;

        private PdfDocument(byte[] data)
        {
            _data = data;
        }

        public static PdfDocument Load(Stream stream)
        {
            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            return new PdfDocument(memory.ToArray());
        }

        public PrintDocument CreatePrintDocument(PdfPrintMode printMode)
        {
            return new PdfPrintDocument();
        }

        public void Dispose()
        {
        }

        private class PdfPrintDocument : PrintDocument
        {
            protected override void OnPrintPage(PrintPageEventArgs e)
            {
                e.HasMorePages = false;
                base.OnPrintPage(e);
            }
        }
    }
}
