// Stand-in for the PdfiumViewer package (not served here): print modes of a PDF print document.
namespace PdfiumViewer
{
    public enum PdfPrintMode
    {
        ShrinkToMargin,
        CutMargin
    }
}
