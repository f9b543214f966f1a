/// <summary>
/// Result of parsing an XB reply; NotValid sets only status and message, leaving weight zero and
/// unit null.
/// </summary>
public class XbResponse
{
    public int Weigh { get; set; }
    public string Unit { get; set; }
    public XbStatus Status { get; set; }
    public string ErrorMessage { get; set; }

    public static XbResponse NotValid(string errorMessage)
    {
        return new XbResponse { Status = XbStatus.NotValid, ErrorMessage = errorMessage };
    }
}
