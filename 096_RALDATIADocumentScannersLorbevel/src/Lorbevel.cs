/*
 * Drives a document reader SDK object as a scanner device. Initialization creates the reader once,
 * applies scan settings and subscribes its events once. Each Scan starts a scan directly or
 * enables AutoScan, then waits for the processing-finished event. It then reads the visible image,
 * document type, authenticity flags and lexical fields through the reader's result queries. Two
 * pieces of state are shared between the SDK event handlers and Scan: DocumentPresented and the
 * completion source. Scan requires a prior successful initialization and a connected reader.
 */
using System.Drawing;
using System.Globalization;
using System.Xml;
using RALDATIA.Common;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Models;
using NLog;
using GalraNo.Common.Models.Errors;
using READERDEMO;

namespace RALDATIA.DocumentScanners.Lorbevel;

/// <summary>
/// Options supplies ScanTimeoutMs, SaveVisibleImage, ValidateDocument and MrzOcr, which are read in
/// Scan and SetScanSettings.
/// </summary>
public class Lorbevel : DocumentScanner<Options>
{
    /// <summary>
    /// Grace period after initialization during which CheckInt reports a missing or disconnected
    /// reader as success with "Wait Api" instead of the DNY error.
    /// </summary>
    private const int SecondsWaitForApi = 20;

    /// <summary>
    /// Result type codes passed to IsReaderResultTypeAvailable and to the CheckReaderResult
    /// queries, which always read result index 0.
    /// </summary>
    private const int ImagesResultType = 1;
    private const int DocumentTypeResultType = 9;
    private const int LexicalAnalyzeResultType = 15;
    private const int AuthenticityResultType = 20;
    /// <summary>
    /// Bitmask tested against CheckReaderImageLight: 6 has the bits for 2 and 4 set, so a light
    /// value of 2, 4 or 6 matches, while 1 or 8 does not.
    /// </summary>
    private const int WhiteLightMask = 6;

    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Serializes Scan calls so that only one scan at a time owns the completion source and the
    /// AutoScan flag.
    /// </summary>
    private readonly SemaphoreSlim _scanLock = AsyncLock.CreateLockObject();

    private LorbevelReader _lorbevelReader;
    /// <summary>
    /// Non-null only while a scan is waiting; a finish event raised outside a scan is dropped
    /// because of the null-conditional call in OnProcessingFinished.
    /// </summary>
    private TaskCompletionSource<bool> _processingFinishedTaskCompletionSource;
    /// <summary>
    /// Limits reader construction to one attempt; after a failure, later initializations skip
    /// creation and the reader stays null.
    /// </summary>
    private bool _lorbevelReaderCreationAttempted;
    /// <summary>
    /// Stops handlers from being added again on re-initialization, which would make each event run
    /// every handler twice.
    /// </summary>
    private bool _eventsSubscribed;
    private bool _infoPrinted;
    private DateTime _initDateTime;

    public override string ManufacturerName => "Lorbevel";

    public override string ModelName => "Generic";
    
    /// <summary>
    /// Settings are reapplied on every call, but the version is logged and events are subscribed
    /// only once. An SDK failure inside SetScanSettings escapes as a DeviceOperationException
    /// before the base initialization runs.
    /// </summary>
    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        if (TryCreateLorbevelReader())
        {
            if (!_infoPrinted)
            {
                _logger.Trace($"Use Lorbevel SDK version: {_lorbevelReader.Version}");
                _infoPrinted = true;
            }

            SetScanSettings();

            if (!_eventsSubscribed)
            {
                _lorbevelReader.OnNotificationOptical += OnNotificationOptical;
                _lorbevelReader.OnNotificationRFID += OnNotificationRfid;
                _lorbevelReader.OnRFIDRequest += OnRfidRequest;
                _lorbevelReader.OnResultReady += OnResultReady;
                _lorbevelReader.OnResultReadyXML += OnResultReadyXml;
                _lorbevelReader.OnProcessingFinished += OnProcessingFinished;
                _eventsSubscribed = true;
            }
        }

        // Recorded even when no reader could be created, so CheckInt measures its grace period
        // from this call.
        _initDateTime = DateTime.UtcNow;

        var result = await base.InitializeImplementation();
        return result;
    }

    /// <summary>
    /// For a reader that is not connected, 5 seconds after init this returns success with
    /// MonitoringUnavailable, and 25 seconds after init it returns the DNY failure.
    /// </summary>
    protected override Task<DeviceOperationResult> CheckInt()
    {
        if (_lorbevelReader == null || !_lorbevelReader.Connected)
        {
            if ((DateTime.UtcNow - _initDateTime).TotalSeconds < SecondsWaitForApi)
            {
                return Task.FromResult(new DeviceOperationResult(true, "Wait Api", null, DeviceOperationFailReason.MonitoringUnavailable));
            }
    
            return Task.FromResult(new DeviceOperationResult(ErrorConstants.DocumentScanner.DNY));
        }
        return Task.FromResult(new DeviceOperationResult(true));
    }

    public override async Task<ScannedDocumentDto> Scan()
    {
        ThrowIfNotInitialized();

        if (_lorbevelReader == null || !_lorbevelReader.Connected)
        {
            throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.DocumentScanner.DNY));
        }
        
        return await _scanLock.Lock(async () =>
        {
            // Created before any scan is triggered so a finish event raised during GetImages is
            // not lost.
            _processingFinishedTaskCompletionSource = new TaskCompletionSource<bool>();
            var autoScanEnabled = false;

            try
            {
                _logger.Trace("Start Lorbevel scan");
                
                // DocumentPresented is kept current by presence reports in OnNotificationOptical;
                // a document already in place is scanned at once, otherwise AutoScan waits for
                // one.
                if (DocumentPresented)
                {
                    var scanResultCode = 0;
                    // SDK exceptions become ECA through HandleLorbevelExceptions, and a negative
                    // return code also fails: for example, -1 gives an ECA result whose message
                    // includes "Code: -1".
                    HandleLorbevelExceptions(() => { scanResultCode = _lorbevelReader.GetImages(); });
                    if (scanResultCode < 0)
                    {
                        throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.DocumentScanner.ECA, $"Lorbevel GetImages failed. Code: {scanResultCode}"));
                    }
                }
                else
                {
                    _logger.Trace("Document is not presented. Enable AutoScan and wait for document.");
                    _lorbevelReader.AutoScan = true;
                    autoScanEnabled = true;
                }

                // If the delay finishes first, TO is thrown and the finally block still turns
                // AutoScan off; the completion source itself is never cancelled.
                var completed = await Task.WhenAny(
                    _processingFinishedTaskCompletionSource.Task,
                    Task.Delay(Options.ScanTimeoutMs));
                if (!ReferenceEquals(completed, _processingFinishedTaskCompletionSource.Task))
                {
                    throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.DocumentScanner.TO));
                }

                // The bitmap is disposed when the lambda returns, after ImageToBase64 has used it.
                using var image = TryGetVisibleImage();
                if (image == null)
                {
                    throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.DocumentScanner.ECA, "Cannot read visible image from Lorbevel result."));
                }
                // Writes to a relative path, so the file lands in the current working directory
                // and replaces the previous one.
                if (Options.SaveVisibleImage) image.Save("visible.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);

                var result = new ScannedDocumentDto
                {
                    Image = ImageToBase64(image),
                    DocumentType = TryGetDocumentType()
                };

                // Authenticity checks are requested in SetScanSettings under the same option, so
                // the authenticity result exists only when this branch runs.
                if (Options.ValidateDocument)
                {
                    Validate(result);
                }

                OcrLexicalAnalyze(result);

                return result;
            }
            finally
            {
                // Keyed on this call's own flag, so a scan that used GetImages leaves AutoScan
                // untouched.
                if (autoScanEnabled)
                {
                    _lorbevelReader.AutoScan = false;
                }
                // Cleared so that a late finish event after a timeout cannot complete anything;
                // the next scan makes a fresh source.
                _processingFinishedTaskCompletionSource = null;
            }
        });
    }

    /// <summary>
    /// Only defers to the base class; the reader object and its event subscriptions stay in place.
    /// </summary>
    public override async Task<DeviceOperationResult> Release()
    {
        var result = await base.Release();
        return result;
    }

    private void SetScanSettings()
    {
        // All assignments share one exception wrapper, so the first failing property skips the
        // rest and surfaces as ECA. DoAuthenticity becomes 3 (1 | 2) when validation is enabled,
        // or 0 otherwise.
        HandleLorbevelExceptions(() =>
        {
            _lorbevelReader.DoReceiveImages = true;
            _lorbevelReader.DoReceiveAllScannedImages = true;
            _lorbevelReader.DoGraphics = true;
            _lorbevelReader.DoVisualOCR = true;
            _lorbevelReader.DoOCRAnalize = true;
            _lorbevelReader.DoMRZOCR = Options.MrzOcr;
            _lorbevelReader.DoAuthenticity = Options.ValidateDocument ? 1 | 2 : 0;
            _lorbevelReader.DoDocumentType = true;

            // These settings keep the SDK from showing its own windows or messages while it runs
            // in the background.
            _lorbevelReader.DoShowErrorMessages = false;
            _lorbevelReader.DoShowDetails = false;
            _lorbevelReader.DoShowMenuToolbars = false;
            _lorbevelReader.DoShowStatusBar = false;
            _lorbevelReader.InBackground = true;
            _lorbevelReader.MinimizeOnRun = true;
        });
    }

    private void OnProcessingFinished()
    {
        _logger.Trace("Lorbevel processing finished.");
        // TrySetResult ignores repeated finish events instead of throwing.
        _processingFinishedTaskCompletionSource?.TrySetResult(true);
    }

    private void OnResultReady(int resultType)
    {
        _logger.Trace($"Lorbevel ResultReady type={(eRPRM_ResultType)resultType}");
    }

    private void OnResultReadyXml(int resultType, object resultXml)
    {
        _logger.Trace($"Lorbevel ResultReadyXML type={(eRPRM_ResultType)resultType}");
    }

    /// <summary>
    /// Every exception is logged and swallowed here, so nothing propagates back into the SDK's
    /// event dispatch.
    /// </summary>
    private void OnNotificationOptical(int code, int value)
    {
        try
        {
            switch ((eRPRM_NotificationCodes)code)
            {
                case eRPRM_NotificationCodes.ePrsntReport:
                    // Presence values other than In and Out leave DocumentPresented unchanged.
                    switch ((ePresenceReport)value)
                    {
                        case ePresenceReport.ePResent_Out:
                            DocumentPresented = false;
                            break;
                        case ePresenceReport.ePResent_In:
                            DocumentPresented = true;
                            break;
                    }
                    break;
                case eRPRM_NotificationCodes.eMinVersion:
                    _logger.Trace($"Lorbevel optical notification: code={(eRPRM_NotificationCodes)code}, value={value}");
                    // The database version is compared as an integer with the notified minimum; a
                    // non-numeric version skips the check, and either way the result is only
                    // logged.
                    if (int.TryParse((string)_lorbevelReader.DatabaseVersion, out var dbVersion) && dbVersion < value)
                    {
                        _logger.Trace("Lorbevel database update available.");
                    }
                    break;
                case eRPRM_NotificationCodes.eMinSDKVersion:
                    _logger.Trace($"Lorbevel optical notification: code={(eRPRM_NotificationCodes)code}, value={value}");
                    var sdkVersionText = (string)_lorbevelReader.Version;
                    if (!string.IsNullOrWhiteSpace(sdkVersionText))
                    {
                        // The version text is converted with VersionParser.VersionToInt before the
                        // integer comparison; an empty version skips the check.
                        var sdkVersion = VersionParser.VersionToInt(sdkVersionText);
                        if (sdkVersion < value)
                        {
                            _logger.Trace("Lorbevel SDK update available.");
                        }
                    }
                    break;
                case eRPRM_NotificationCodes.eErrorCode:
                    _logger.Trace($"Lorbevel optical notification: code={(eRPRM_NotificationCodes)code}, value={(eRPRM_ErrorCodes)value}");
                    break;
                case eRPRM_NotificationCodes.eInitResult:
                    _logger.Trace($"Lorbevel optical notification: code={(eRPRM_NotificationCodes)code}");
                    // An init-result notification with a value other than NoError (an error code)
                    // puts the device into the Error state with the DNY message.
                    if (value != (int)eRPRM_ErrorCodes.RPRM_Error_NoError)
                    {
                        SetState(DeviceState.Error, ErrorConstants.DocumentScanner.DNY.GetMessage(), null);
                    }
                    break;
                // Completion is signaled only through the OnProcessingFinished event, not through
                // this notification.
                case eRPRM_NotificationCodes.eProcessingFinished:
                    break;
                default:
                    _logger.Trace($"Lorbevel optical notification: code={(eRPRM_NotificationCodes)code}, value={value}");
                    break;
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Error in OnNotificationOptical. Message: " + ex.Message);
        }
    }

    private void OnNotificationRfid(int code, int value)
    {
    }

    /// <summary>
    /// Always assigns RFID_ResponseXML: an empty request gets "&lt;SDK_Response /&gt;", parsable
    /// XML is echoed back as its InnerXml, and a parse failure gets the empty response. The Type
    /// attribute is read only for logging.
    /// </summary>
    private void OnRfidRequest(object requestXml)
    {
        var xml = Convert.ToString(requestXml, CultureInfo.InvariantCulture);
        if (string.IsNullOrWhiteSpace(xml))
        {
            _lorbevelReader.RFID_ResponseXML = "<SDK_Response />";
            return;
        }

        try
        {
            var requestDocument = new XmlDocument();
            requestDocument.LoadXml(xml);

            var requestType = requestDocument.GetElementsByTagName("SDK_Request")
                .Cast<XmlNode>()
                .FirstOrDefault()?
                .Attributes?
                .GetNamedItem("Type")?
                .InnerText;

            _logger.Trace("Lorbevel RFID request: " + (requestType ?? "unknown"));

            _lorbevelReader.RFID_ResponseXML = requestDocument.InnerXml;
        }
        catch (Exception ex)
        {
            _logger.Trace(ex, "Cannot process Lorbevel RFID request XML.");
            _lorbevelReader.RFID_ResponseXML = "<SDK_Response />";
        }
    }

    private Image TryGetVisibleImage()
    {
        try
        {
            // Returns the number of available images; indexes 0 through count−1 are scanned, and
            // the first one whose light value matches the mask is decoded.
            var imageIndexesCountObj = _lorbevelReader.IsReaderResultTypeAvailable(ImagesResultType);
            if (imageIndexesCountObj > 0)
            {
                for (var i = 0; i < imageIndexesCountObj; i++)
                {
                    var lightIndex = _lorbevelReader.CheckReaderImageLight(i);
                    if ((lightIndex & WhiteLightMask) != 0)
                    {
                        var data = (byte[])_lorbevelReader.GetReaderFileImage(i);
                        var stream = new MemoryStream(data);
                        return new Bitmap(stream);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, such as a null byte array or undecodable data, yields null, which Scan
            // turns into an ECA error.
            _logger.Trace(ex, "Cannot get Lorbevel bitmap image by light index.");
        }
        return null;
    }

    /// <summary>
    /// Never throws: a missing result, empty JSON, unexpected structure or parse error all map to
    /// UNKNOWN.
    /// </summary>
    private DocumentType TryGetDocumentType()
    {
        try
        {
            var resultIndexes = _lorbevelReader.IsReaderResultTypeAvailable(DocumentTypeResultType);
            if (resultIndexes <= 0)
            {
                return DocumentType.UNKNOWN;
            }

            var json = (string)_lorbevelReader.CheckReaderResultJSON(DocumentTypeResultType, 0, 0);
            if (string.IsNullOrWhiteSpace(json))
            {
                return DocumentType.UNKNOWN;
            }

            using var document = System.Text.Json.JsonDocument.Parse(json);
            var root = document.RootElement;
            if (!TryGetDType(root, out var dType))
            {
                return DocumentType.UNKNOWN;
            }

            return MapDocumentType((eDIDocType)dType);
        }
        catch (Exception ex)
        {
            _logger.Trace(ex, "Cannot get document type from Lorbevel JSON result.");
            return DocumentType.UNKNOWN;
        }
    }

    /// <summary>
    /// Follows OneCandidate.FDSIDList.dType, which must be a JSON number that fits Int32. For
    /// example, {"OneCandidate":{"FDSIDList":{"dType":12}}} yields 12, while "12" as a string
    /// fails. A non-object along the path makes TryGetProperty throw, and that exception is caught
    /// by TryGetDocumentType.
    /// </summary>
    private static bool TryGetDType(System.Text.Json.JsonElement root, out int dType)
    {
        dType = 0;
        if (root.TryGetProperty("OneCandidate", out var oneCandidate)
            && oneCandidate.TryGetProperty("FDSIDList", out var fdsidList)
            && fdsidList.TryGetProperty("dType", out var dTypeElement)
            && dTypeElement.ValueKind == System.Text.Json.JsonValueKind.Number)
        {
            return dTypeElement.TryGetInt32(out dType);
        }

        return false;
    }

    /// <summary>
    /// Maps the numeric code to a category: for example, 12 gives ID_CARD, 29 gives
    /// INTERNATIONAL_PASSPORT, and any unlisted code gives UNKNOWN.
    /// </summary>
    private static DocumentType MapDocumentType(eDIDocType documentType)
    {
        return (int)documentType switch
        {
            11 or 14 or 26 or 172 or 179 or 198 or 199
                or 200 or 201 or 202 or 203 or 204 or 218
                => DocumentType.DRIVING_LICENSE,

            29 or 30 or 101 or 178
                => DocumentType.INTERNATIONAL_PASSPORT,

            16 or 24 or 152 or 173 or 215 or 224
                => DocumentType.VISA,

            38 or 39 or 49 or 105 or 107 or 110 or 120
                or 126 or 132 or 138 or 149 or 156 or 163 or 235
                => DocumentType.SNILS,

            12 or 20 or 21 or 23 or 75 or 83 or 91
                or 106 or 159 or 166 or 223
                => DocumentType.ID_CARD,

            _ => DocumentType.UNKNOWN
        };
    }

    /// <summary>
    /// Not wrapped in a try block, so malformed result XML throws out of Scan. For each
    /// Document_Field_Analysis_Info element with a mapped Type, non-blank MRZ, visual and RFID
    /// texts go to their separate collections. For example, Type 4 with Field_Visual "SAMPLE" calls
    /// AddData(FIRST_NAME, "SAMPLE").
    /// </summary>
    private void OcrLexicalAnalyze(ScannedDocumentDto result)
    {
        var resultIndexes = _lorbevelReader.IsReaderResultTypeAvailable(LexicalAnalyzeResultType);
        if (resultIndexes <= 0)
        {
            return;
        }

        var xmlDocument = new XmlDocument();
        xmlDocument.LoadXml((string)_lorbevelReader.CheckReaderResultXML(LexicalAnalyzeResultType, 0, 0));

        var list = xmlDocument.GetElementsByTagName("Document_Field_Analysis_Info");
        for (var i = 0; i < list.Count; i++)
        {
            if (list.Item(i) is not XmlElement item)
            {
                continue;
            }

            if (!TryGetVisualFieldType(item, out var fieldType))
            {
                continue;
            }

            var fieldId = MapFieldType(fieldType);
            if (!fieldId.HasValue)
            {
                continue;
            }

            AddFieldValue(item, "Field_MRZ", value => result.AddDataMrz(fieldId.Value, value));
            AddFieldValue(item, "Field_Visual", value => result.AddData(fieldId.Value, value));
            AddFieldValue(item, "Field_RFID", value => result.AddDataRfid(fieldId.Value, value));
        }
    }

    /// <summary>
    /// Flags are set only when their element exists, and a missing Result counts as false. With
    /// several Document_Authenticity elements, the last one containing a given check decides that
    /// flag.
    /// </summary>
    private void Validate(ScannedDocumentDto result)
    {
        _logger.Trace("Run Validate");

        var resultIndexes = _lorbevelReader.IsReaderResultTypeAvailable(AuthenticityResultType);
        if (resultIndexes <= 0)
        {
            return;
        }

        var xmlDocument = new XmlDocument();
        xmlDocument.LoadXml((string)_lorbevelReader.CheckReaderResultXML(AuthenticityResultType, 0, 0));

        var list = xmlDocument.GetElementsByTagName("Document_Authenticity");
        for (var i = 0; i < list.Count; i++)
        {
            if (list.Item(i) is not XmlElement item)
            {
                continue;
            }

            // GetElementsByTagName searches all descendants, so the first matching element in
            // document order is used even if it is nested.
            var uv = item.GetElementsByTagName("UV_Luminescence").Item(0);
            if (uv != null)
            {
                var uvResult = ((XmlElement)uv).GetElementsByTagName("Result").Item(0)?.InnerText;
                result.UvDullnessValid = uvResult == "1";
            }

            var b900 = item.GetElementsByTagName("IR_B900").Item(0);
            if (b900 != null)
            {
                var b900Result = ((XmlElement)b900).GetElementsByTagName("Result").Item(0)?.InnerText;
                result.B900InkValid = b900Result == "1";
            }
        }
    }

    /// <summary>
    /// Uses the first descendant with the given name; missing, empty or whitespace-only text is
    /// skipped without calling the action.
    /// </summary>
    private static void AddFieldValue(XmlElement item, string fieldNodeName, Action<string> addAction)
    {
        var value = item.GetElementsByTagName(fieldNodeName).Item(0)?.InnerText;
        if (!string.IsNullOrWhiteSpace(value))
        {
            addAction(value);
        }
    }

    /// <summary>
    /// A missing or non-integer Type, such as "abc", returns false so the caller skips the element.
    /// Any integer is cast, even one the enum does not define.
    /// </summary>
    private static bool TryGetVisualFieldType(XmlElement item, out eVisualFieldType fieldType)
    {
        var typeValue = item.GetElementsByTagName("Type").Item(0)?.InnerText;
        if (!int.TryParse(typeValue, out var parsed))
        {
            fieldType = default;
            return false;
        }

        fieldType = (eVisualFieldType)parsed;
        return true;
    }

    /// <summary>
    /// Returns null for unmapped types, and OcrLexicalAnalyze then skips the element; for example,
    /// 110 gives DATE_BIRTH and 7 gives null.
    /// </summary>
    private static DocumentField? MapFieldType(eVisualFieldType fieldType)
    {
        return (int)fieldType switch
        {
            5 or 110 => DocumentField.DATE_BIRTH,
            2 => DocumentField.AGE,
            4 => DocumentField.FIRST_NAME,
            3 => DocumentField.LAST_NAME,
            8 or 126 or 145 or 650 or 670
                => DocumentField.MIDDLE_NAME,
            9 or 645 or 647 or 648 or 649
                => DocumentField.IMAGE,
            25
                => DocumentField.DOCUMENT_COMBINED_NUMBER,
            _ => null
        };
    }

    /// <summary>
    /// Returns true whenever a reader already exists, and false after a failed attempt without
    /// retrying. Only the first call can actually construct the reader.
    /// </summary>
    private bool TryCreateLorbevelReader()
    {
        if (_lorbevelReader != null)
        {
            return true;
        }

        if (_lorbevelReaderCreationAttempted)
        {
            return false;
        }

        _lorbevelReaderCreationAttempted = true;

        try
        {
            _lorbevelReader = new LorbevelReader();
            return true;
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Cannot create LorbevelReader. Check if Lorbevel Document Reader SDK is installed. Message: " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// The original exception goes only to the log; callers receive a DeviceOperationException with
    /// ECA and the exception's message as detail.
    /// </summary>
    private void HandleLorbevelExceptions(Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Lorbevel exception. Message: " + ex.Message);
            throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.DocumentScanner.ECA, ex.Message));
        }
    }
}
