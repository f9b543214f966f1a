// Stand-in for the Lorbevel document reader COM server (LorbevelReader coclass, its event
// interface and enums as the interop assembly READERDEMO names them). A plain stand-in: one reader,
// always connected, that reads a passport (an 8x8 JPEG page, document type, one text field and
// the authenticity checks) when asked to scan or when AutoScan is switched on.
using System.Runtime.InteropServices;

namespace READERDEMO;

[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface ILorbevelReaderEvents
{
    void OnNotificationOptical(int a, int b);
    void OnNotificationRFID(int a, int b);
    void OnResultReady(int a);
    void OnPassiveAuthentication(object a, object b, object c);
    void OnTerminalAuthentication(int a, object b, object c);
    void OnProcessingFinished();
    void OnRFIDRequest(object a);
    void OnResultReadyXML(int a, object b);
    void OnProcessingStarted();
    void OnImageReady(int a, int b);
    void OnVideoDetectionFrame(int a, object b, object c);
    void OnExtPortraitRequest();
    void OnLiveCaptureStarted();
}

public delegate void ILorbevelReaderEvents_OnNotificationOpticalEventHandler(int a, int b);
public delegate void ILorbevelReaderEvents_OnNotificationRFIDEventHandler(int a, int b);
public delegate void ILorbevelReaderEvents_OnResultReadyEventHandler(int a);
public delegate void ILorbevelReaderEvents_OnPassiveAuthenticationEventHandler(object a, object b, object c);
public delegate void ILorbevelReaderEvents_OnTerminalAuthenticationEventHandler(int a, object b, object c);
public delegate void ILorbevelReaderEvents_OnProcessingFinishedEventHandler();
public delegate void ILorbevelReaderEvents_OnRFIDRequestEventHandler(object a);
public delegate void ILorbevelReaderEvents_OnResultReadyXMLEventHandler(int a, object b);
public delegate void ILorbevelReaderEvents_OnProcessingStartedEventHandler();
public delegate void ILorbevelReaderEvents_OnImageReadyEventHandler(int a, int b);
public delegate void ILorbevelReaderEvents_OnVideoDetectionFrameEventHandler(int a, object b, object c);
public delegate void ILorbevelReaderEvents_OnExtPortraitRequestEventHandler();
public delegate void ILorbevelReaderEvents_OnLiveCaptureStartedEventHandler();

public enum eRPRM_ResultType
{
    RPRM_ResultType_Empty = 0,
    RPRM_ResultType_RawImage = 1,
    RPRM_ResultType_ChosenDocumentTypeCandidate = 9,
    RPRM_ResultType_OCRLexicalAnalyze = 15,
    RPRM_ResultType_Authenticity = 20
}

public enum eRPRM_NotificationCodes
{
    eErrorCode = 0x00000000,
    eInitResult = 0x00000001,
    ePrsntReport = 0x00000003,
    eMinVersion = 0x00000008,
    eMinSDKVersion = 0x00000009,
    eProcessingFinished = 0x0000000C
}

public enum eRPRM_ErrorCodes
{
    RPRM_Error_NoError = 1,
    RPRM_Error_NotInitialized = -2147483646
}

public enum ePresenceReport
{
    ePResent_Out = 0,
    ePResent_In = 1
}

public enum eDIDocType
{
    dtNotDefined = 0,
    dtPassport = 11
}

public enum eVisualFieldType
{
    ft_Document_Class_Code = 0,
    ft_Surname = 3,
    ft_Given_Names = 4,
    ft_Date_of_Birth = 5
}

public class LorbevelReader
{
    private const int DocumentTypeResult = 9;
    private const int LexicalAnalyzeResult = 15;
    private const int AuthenticityResult = 20;

    private static readonly byte[] Page = [0xff, 0xd8, 0xff, 0xe0, 0x00, 0x10, 0x4a, 0x46, 0x49, 0x46, 0x00, 0x01, 0x01, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00, 0x00, 0xff, 0xdb, 0x00, 0x43, 0x00, 0x10, 0x0b, 0x0c, 0x0e, 0x0c, 0x0a, 0x10, 0x0e, 0x0d, 0x0e, 0x12, 0x11, 0x10, 0x13, 0x18, 0x28, 0x1a, 0x18, 0x16, 0x16, 0x18, 0x31, 0x23, 0x25, 0x1d, 0x28, 0x3a, 0x33, 0x3d, 0x3c, 0x39, 0x33, 0x38, 0x37, 0x40, 0x48, 0x5c, 0x4e, 0x40, 0x44, 0x57, 0x45, 0x37, 0x38, 0x50, 0x6d, 0x51, 0x57, 0x5f, 0x62, 0x67, 0x68, 0x67, 0x3e, 0x4d, 0x71, 0x79, 0x70, 0x64, 0x78, 0x5c, 0x65, 0x67, 0x63, 0xff, 0xc0, 0x00, 0x0b, 0x08, 0x00, 0x08, 0x00, 0x08, 0x01, 0x01, 0x11, 0x00, 0xff, 0xc4, 0x00, 0x14, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x07, 0xff, 0xc4, 0x00, 0x14, 0x10, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0xff, 0xda, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3f, 0x00, 0x40, 0x7f, 0xff, 0xd9];

    private bool _autoScan;
    private bool _resultsReady;

    public event ILorbevelReaderEvents_OnNotificationOpticalEventHandler OnNotificationOptical;
    public event ILorbevelReaderEvents_OnNotificationRFIDEventHandler OnNotificationRFID;
    public event ILorbevelReaderEvents_OnResultReadyEventHandler OnResultReady;
    public event ILorbevelReaderEvents_OnPassiveAuthenticationEventHandler OnPassiveAuthentication;
    public event ILorbevelReaderEvents_OnTerminalAuthenticationEventHandler OnTerminalAuthentication;
    public event ILorbevelReaderEvents_OnProcessingFinishedEventHandler OnProcessingFinished;
    public event ILorbevelReaderEvents_OnRFIDRequestEventHandler OnRFIDRequest;
    public event ILorbevelReaderEvents_OnResultReadyXMLEventHandler OnResultReadyXML;
    public event ILorbevelReaderEvents_OnProcessingStartedEventHandler OnProcessingStarted;
    public event ILorbevelReaderEvents_OnImageReadyEventHandler OnImageReady;
    public event ILorbevelReaderEvents_OnVideoDetectionFrameEventHandler OnVideoDetectionFrame;
    public event ILorbevelReaderEvents_OnExtPortraitRequestEventHandler OnExtPortraitRequest;
    public event ILorbevelReaderEvents_OnLiveCaptureStartedEventHandler OnLiveCaptureStarted;

    public bool Connected => true;
    public object Version => "6.9.0.0";
    public object DatabaseVersion => "1";
    public string RFID_ResponseXML { get; set; }

    public bool DoReceiveImages { get; set; }
    public bool DoReceiveAllScannedImages { get; set; }
    public bool DoGraphics { get; set; }
    public bool DoVisualOCR { get; set; }
    public bool DoOCRAnalize { get; set; }
    public bool DoMRZOCR { get; set; }
    public int DoAuthenticity { get; set; }
    public bool DoDocumentType { get; set; }
    public bool DoShowErrorMessages { get; set; }
    public bool DoShowDetails { get; set; }
    public bool DoShowMenuToolbars { get; set; }
    public bool DoShowStatusBar { get; set; }
    public bool InBackground { get; set; }
    public bool MinimizeOnRun { get; set; }

    /// <summary>With AutoScan on, the document is reported present and read at once.</summary>
    public bool AutoScan
    {
        get => _autoScan;
        set
        {
            _autoScan = value;
            if (value)
            {
                Task.Run(() =>
                {
                    OnNotificationOptical?.Invoke((int)eRPRM_NotificationCodes.ePrsntReport, (int)ePresenceReport.ePResent_In);
                    Process();
                });
            }
        }
    }

    /// <summary>Starts reading the document; the events follow on another thread.</summary>
    public int GetImages()
    {
        Task.Run(Process);
        return 0;
    }

    public int IsReaderResultTypeAvailable(int type)
    {
        if (!_resultsReady) return 0;
        return type is 1 or DocumentTypeResult or LexicalAnalyzeResult ? 1 : type == AuthenticityResult && DoAuthenticity != 0 ? 1 : 0;
    }

    /// <summary>The only image is taken in white light.</summary>
    public int CheckReaderImageLight(int index) => index == 0 && _resultsReady ? 6 : 0;

    public object GetReaderFileImage(int index) => index == 0 && _resultsReady ? Page.ToArray() : null;

    public object CheckReaderResultJSON(int type, int index, int output) =>
        type == DocumentTypeResult && _resultsReady ? "{\"OneCandidate\":{\"FDSIDList\":{\"dType\":29}}}" : null;

    public object CheckReaderResultXML(int type, int index, int output)
    {
        if (!_resultsReady) return null;
        return type switch
        {
            LexicalAnalyzeResult => "<Document><Document_Field_Analysis_Info><Type>3</Type><Field_MRZ>ERIKSSON</Field_MRZ>" +
                                    "<Field_Visual>ERIKSSON</Field_Visual></Document_Field_Analysis_Info></Document>",
            AuthenticityResult => "<Document><Document_Authenticity><UV_Luminescence><Result>1</Result></UV_Luminescence>" +
                                  "<IR_B900><Result>1</Result></IR_B900></Document_Authenticity></Document>",
            _ => null
        };
    }

    private void Process()
    {
        OnProcessingStarted?.Invoke();
        _resultsReady = true;
        OnResultReady?.Invoke(1);
        OnResultReadyXML?.Invoke(LexicalAnalyzeResult, CheckReaderResultXML(LexicalAnalyzeResult, 0, 0));
        OnNotificationOptical?.Invoke((int)eRPRM_NotificationCodes.eProcessingFinished, 0);
        OnProcessingFinished?.Invoke();
    }
}
