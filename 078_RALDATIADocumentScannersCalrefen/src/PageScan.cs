/*
 * Drives a full-page document scanner through a static device API that reports plugging, document
 * placement, removal and OCR through events. Initialization subscribes to those events; a plug
 * event connects to the device and applies scan settings. Scan, holding a lock, waits for a
 * document and rescans while motion is detected. It then reads the visible image and, depending on
 * options, adds validation flags, IDCollect fields and MRZ fields to one ScannedDocumentDto. The
 * waiting scan and the document-present handler share a TaskCompletionSource field. Release
 * removes the event subscriptions that initialization added.
 */
using System.Globalization;
using Calrefen.FullPage;
using Calrefen.ID;
using Calrefen.Parse;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Common.Helpers;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Models;
using NLog;
using Api = Calrefen.FullPage.Api;

namespace RALDATIA.DocumentScanners.Calrefen.PageScan;

public class PageScan : DocumentScanner<Options>
{
    /// <summary>
    /// Grace period after initialization during which a disconnected device is still reported as
    /// healthy by CheckInt.
    /// </summary>
    private const int SecondsWaitForApi = 20;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Serialises Scan calls, so only one scan sequence uses the device and the shared
    /// TaskCompletionSource at a time.
    /// </summary>
    private readonly SemaphoreSlim _scanLock = AsyncLock.CreateLockObject();

    /// <summary>
    /// Non-null only while TryScanWithCheckMovement waits for a document. OnDocumentPresent's
    /// null-conditional call does nothing at any other time.
    /// </summary>
    private TaskCompletionSource _documentPresentedTaskCompletionSource;
    /// <summary>
    /// Makes the version logging happen once, even across repeated initializations.
    /// </summary>
    private bool _infoPrinted;
    /// <summary>
    /// Start of the CheckInt grace period.
    /// </summary>
    private DateTime _initDateTime;

    public override string ManufacturerName => "Calrefen";

    public override string ModelName => "PageScan";

    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        // Copied before the flag is set at the next step, so the IDCollect version is also logged
        // on the first initialization.
        var infoPrinted = _infoPrinted;
        if (!infoPrinted)
        {
            _logger.Trace($"Use dll version: {Api.GetApiInfo().DllVersion}");
            _infoPrinted = true;
        }

        // Handlers are added on each initialization and removed only in Release, so initialization
        // should be paired with Release to avoid duplicate handlers.
        Api.OnDevicePlugged += OnDevicePlugged;
        Api.OnDocumentPresent += OnDocumentPresent;
        Api.OnDocumentRemove += OnDocumentRemove;
        Api.OnOcr += OnOcr;

        if (Options.IdCollectSupport)
        {
            // The IDCollect library is initialized only when the option that also enables
            // IdCollectProcess in Scan is set.
            global::Calrefen.ID.Api.Initialize();
            if (!infoPrinted)
            {
                _logger.Trace($"Use IDCollect dll version: {(global::Calrefen.ID.Api.DllVersion)}");
                _infoPrinted = true;
            }
        }

        // UTC keeps the elapsed-time check in CheckInt free of local clock shifts.
        _initDateTime = DateTime.UtcNow;

        return await base.InitializeImplementation();
    }

    /// <summary>
    /// With SecondsWaitForApi at 20, a disconnected device checked 5 s after init yields success
    /// with "Wait Api". At 25 s it yields LostConnection.
    /// </summary>
    protected override Task<DeviceOperationResult> CheckInt()
    {
        if (!Api.IsDeviceConnected())
        {
            // wait some time after init to check device state
            if ((DateTime.UtcNow - _initDateTime).TotalSeconds < SecondsWaitForApi)
            {
                return Task.FromResult(new DeviceOperationResult(true, "Wait Api"));
            }
            else
            {
                return Task.FromResult(new DeviceOperationResult(ErrorConstants.DocumentScanner.LostConnection));
            }
        }

        return Task.FromResult(new DeviceOperationResult(true));
    }

    /// <summary>
    ///     Выполнить сканирование документа.
    /// </summary>
    public override async Task<ScannedDocumentDto> Scan()
    {
        ThrowIfNotInitialized();

        // Checked before taking the lock, so a disconnected device fails at once instead of
        // queueing behind another scan.
        if (!Api.IsDeviceConnected())
        {
            throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.DocumentScanner.LostConnection));
        }

        // ApiScan must run first, because the image, validation and OCR calls all read the
        // device's latest scan. If every attempt detects movement, ApiScan returns without an
        // error and the last scan is used. With zero attempts configured, no scan is made at all.
        return await AsyncLock.Lock(_scanLock, async () =>
        {
            // получение документа в формат цветного изображения
            await ApiScan();
            _logger.Trace("Get visible image");
            var image = Api.GetImage(LightSource.VISIBLE, ImageClipping.AUTO_ADAPTIVE, ImageOptimize.KEEP_15_DPI);
            if (Options.SaveVisibleImage)
            {
                // A relative path in the process working directory, overwritten on every scan.
                image.Save("visible.png", System.Drawing.Imaging.ImageFormat.Png);
            }

            var result = new ScannedDocumentDto { Image = ImageToBase64(image) };

            // Признак подлинности документа, полученный в результате проверки документа
            // A sign of the authenticity of the document obtained as a result of the verification of the document

            if (Options.ValidateDocument)
            {
                Validate(result);
            }

            // получение данных из VIZ
            // VIZ data recieving
            if (Options.IdCollectSupport)
            {
                IdCollectProcess(result);
            }

            // получение данных из MRZ
            // MRZ data recieving
            if (Options.MrzOcr)
            {
                MrzOcr(result);
            }

            return result;
        });
    }

    /// <summary>
    ///     Сбросить считыватель
    /// </summary>
    public override async Task<DeviceOperationResult> Release()
    {
        // Unsubscribing first stops events from reaching this instance while it disconnects.
        Api.OnDevicePlugged -= OnDevicePlugged;
        Api.OnDocumentPresent -= OnDocumentPresent;
        Api.OnDocumentRemove -= OnDocumentRemove;
        Api.OnOcr -= OnOcr;

        if (Api.IsDeviceConnected())
        {
            Api.DisconnectFromDevice();
        }

        return await base.Release();
    }

    /// <summary>
    /// Only the CONNECTED state triggers a connection. API and parse exceptions are logged instead
    /// of thrown, because this runs as an event handler.
    /// </summary>
    private void OnDevicePlugged(object o, PlugEventArgs args)
    {
        _logger.Trace("OnDevicePlugged. State: " + args.State);
        if (args.State == PlugState.CONNECTED)
        {
            HandleApiExceptions(() =>
            {
                // Settings are applied immediately after connecting, so every later scan uses
                // them.
                Api.ConnectToDevice();

                // по умолчанию высокое разрешение и все источники света включены
                // move settings to OnDevicePlugged, because it uses before connection
                SetScanSettings();
            });
        }
    }

    private void OnDocumentPresent(object sender, EventArgs e)
    {
        _logger.Trace("OnDocumentPresent.");
        // Completes the wait in TryScanWithCheckMovement when a scan is waiting; otherwise the
        // field is null and nothing happens.
        _documentPresentedTaskCompletionSource?.SetResult();
        DocumentPresented = true;
    }

    private void OnDocumentRemove(object sender, EventArgs e)
    {
        _logger.Trace("OnDocumentRemove.");
        DocumentPresented = false;
    }

    // Данные ocr от устройства
    private void OnOcr(object sender, OcrEventArgs e)
    {
        // Carriage returns become '|' so multi-line OCR text stays on one log line.
        _logger.Trace("OCR: " + e.Data.Replace('\r', '|'));
    }

    private void SetScanSettings()
    {
        var settings = new ScanSettings();

        // All three light sources get the same auto-focus and averaging flags.
        settings.Infrared = ScanLightFlags.SCANNING_MRZ_AUTO_FOCUS_ON | ScanLightFlags.SCANNING_MRZ_AVERAGING;
        settings.Visible = ScanLightFlags.SCANNING_MRZ_AUTO_FOCUS_ON | ScanLightFlags.SCANNING_MRZ_AVERAGING;
        settings.Ultraviolet = ScanLightFlags.SCANNING_MRZ_AUTO_FOCUS_ON | ScanLightFlags.SCANNING_MRZ_AVERAGING;
        // Resolution and flags start at UNKNOWN, and only the searching-light flag is then OR'ed
        // into Flags.
        settings.Resolution = ScanResolution.UNKNOWN;
        settings.Flags = ScanFlags.UNKNOWN;

        // 256 = Поисковая подсветка включена
        settings.Flags |= ScanFlags.SEARCHING_LIGHT_ON;

        Api.SetScanSettings(settings);
    }

    private async Task ApiScan()
    {
        // With a configured count of 3, up to three scans run, and the loop returns at the first
        // scan without detected motion.
        var attempt = 1;
        while (attempt <= Options.CountAttemptsToScanIfMovementDetected)
        {
            if (await TryScanWithCheckMovement())
            {
                return;
            }

            attempt++;
        }
    }

    /// <summary>
    /// Returns false when motion is detected so ApiScan can retry. Throws DocumentNotPresented when
    /// no document arrives within ScanTimeoutMs.
    /// </summary>
    private async Task<bool> TryScanWithCheckMovement()
    {
        _logger.Trace("Try scan");

        // Wait if document is not presented
        if (!Api.IsDocumentPresent())
        {
            _logger.Trace("Document is not presented. Wait...");
            // Created before awaiting, so a present event fired during the wait completes this
            // source.
            _documentPresentedTaskCompletionSource = new TaskCompletionSource();
            // Races the present event against the timeout. With ScanTimeoutMs 5000 and a document
            // placed after 2 s, the source's task finishes first and scanning continues.
            if (await Task.WhenAny(_documentPresentedTaskCompletionSource.Task,
                    Task.Delay(Options.ScanTimeoutMs)) !=
                _documentPresentedTaskCompletionSource.Task)
            {
                // Cleared on both paths, so a later present event does not touch a finished wait.
                _documentPresentedTaskCompletionSource = null;
                throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.DocumentScanner.DocumentNotPresented));
            }

            _documentPresentedTaskCompletionSource = null;
        }

        Api.Scan();
        // Short-circuit: infrared motion is estimated only when the visible image passes.
        if (!CheckMovement(LightSource.VISIBLE) ||
            !CheckMovement(LightSource.INFRARED))
        {
            return false;
        }

        return true;
    }

    // вычисление величины смещения изображения документа
    // Quality movement estimation (movement value), 0 no movement, > 0 has movement, < 0 unknown direction of movement
    private bool CheckMovement(LightSource light)
    {
        var estimateDocumentMotion = Api.EstimateDocumentMotion(light);
        // With ErrorMovementDelta 2, an estimate of 3 fails the scan. An estimate of -1 passes but
        // is logged as a warning, and 0 passes silently.
        if (estimateDocumentMotion > Options.ErrorMovementDelta)
        {
            _logger.Trace($"Error movement '{light}' detected: {estimateDocumentMotion}");
            return false;
        }

        if (estimateDocumentMotion < 0)
        {
            _logger.Trace($"Warning movement '{light}' detected: {estimateDocumentMotion}");
        }

        return true;
    }

    // Получение данных от штрих-кодов/ machine readable zone
    // Get barcode/ machine readable zone data
    private void MrzOcr(ScannedDocumentDto scanResult)
    {
        _logger.Trace("Run MRZ OCR");
        // The MRZ text uses carriage returns between lines, which is why logging replaces them.
        var mrz = Api.GetOcrPc();

        if (string.IsNullOrEmpty(mrz))
        {
            _logger.Trace($"MRZ is empty.");
        }
        else
        {
            _logger.Trace("MRZ OCR: " + mrz.Replace('\r', '|'));
            // объект работы с данными в формате "machine readable zone"
            // initialization of machine readable zone descriptor
            using var mrzDescriptor = new MrzDescriptor();

            // Parsed as returned, unlike Validate, which converts line endings before parsing.
            mrzDescriptor.ParseMrz(mrz);

            // Each field is added only when the descriptor returns non-empty text. Dates go
            // through the MRZ date helper in ParseAndAddMrz.
            AddDocumentField(scanResult, DocumentField.DocumentNumber, mrzDescriptor, MrzDocField.DOC_NUMBER, typeof(string));
            AddDocumentField(scanResult, DocumentField.LastName, mrzDescriptor, MrzDocField.PERSONAL_NAME1, typeof(string));
            AddDocumentField(scanResult, DocumentField.NameRus, mrzDescriptor, MrzDocField.PERSONAL_NAME2, typeof(string));
            AddDocumentField(scanResult, DocumentField.ExpireDate, mrzDescriptor, MrzDocField.EXPIRY_DATE, typeof(DateTime));
            AddDocumentField(scanResult, DocumentField.BirthDate, mrzDescriptor, MrzDocField.BIRTH_DATE, typeof(DateTime));
        }
    }

    private void Validate(ScannedDocumentDto result)
    {
        _logger.Trace("Run Validate");
        // B900 ink authenticity check (not in all devices)
        result.B900InkValid = Api.CheckB900Ink();

        // Ultra violet dullness
        result.UvDullnessValid = Api.CheckUvDullness();

        using var mrzDescriptor = new MrzDescriptor();
        // опрос MRZ длжен быть обязательно выполнен
        var mrz = Api.GetOcrPc();
        if (string.IsNullOrEmpty(mrz))
        {
            _logger.Trace("No MRZ. Skip MRZ validation.");
            return;
        }

        _logger.Trace("MRZ: " + mrz.Replace('\r', '|'));

        // Every CR becomes CRLF and a final CRLF is appended, so "L1\rL2" is parsed as
        // "L1\r\nL2\r\n".
        mrzDescriptor.ParseMrz(mrz.Replace("\r", "\r\n") + "\r\n");

        // Each check is wrapped separately, so a ParseException leaves only that property unset
        // and the remaining checks still run.
        HandleParseException(() => result.CharactersValid = mrzDescriptor.ValidateCharacters());
        HandleParseException(() => result.AllChecksumsValid = mrzDescriptor.ValidateAllChecksums());
        HandleParseException(() => result.IcaoValid = mrzDescriptor.ValidateIcao());
    }

    private void IdCollectProcess(ScannedDocumentDto result)
    {
        using var document = new Document(true);

        // Keeps the wrappers so they can be disposed after the document has been processed.
        var images = new List<ImageData>();
        AddImageToProcess(document, images, LightSource.VISIBLE);
        AddImageToProcess(document, images, LightSource.INFRARED);
        AddImageToProcess(document, images, LightSource.ULTRAVIOLET);

        // NOT_VALID leaves the side and type properties untouched. COMPLETE marks a two-sided
        // document.
        var sideState = document.ClassifyInput();
        if (sideState != ClassificationState.NOT_VALID)
        {
            result.TwoSideDocument = sideState == ClassificationState.COMPLETE;
            result.FrontSide = document.isFirstScanFrontSide;
            result.DocumentType = MapDocumentType(document.Type);
        }

        try
        {
            // Any failure is rethrown as OperationError carrying the library's message.
            document.Perform();
        }
        catch (Exception e)
        {
            throw new DeviceOperationException(new DeviceOperationResult(ErrorConstants.DocumentScanner.OperationError, e.Message));
        }

        // Snapshot of available field names, used to check presence before each GetField call.
        var fieldNames = document.FieldNames.ToArray();

        AddDocumentField(result, DocumentField.LastName, document, fieldNames, "OCR_SecondaryName", typeof(string));
        AddDocumentField(result, DocumentField.NameRus, document, fieldNames, "OCR_PrimaryName", typeof(string));
        // полоее "полное имя (в одну строку)" (имя, отчество)
        AddDocumentField(result, DocumentField.NameLat, document, fieldNames, "OCR_FullName", typeof(string));
        // поле "дата рождения"
        AddDocumentField(result, DocumentField.BirthDate, document, fieldNames, "GENERIC_BirthDateIso", typeof(DateTime));
        // поле "номер документа"
        AddDocumentField(result, DocumentField.DocumentNumber, document, fieldNames, "OCR_DocumentNumber", typeof(string));
        // поле "дата выдачи документа"
        AddDocumentField(result, DocumentField.IssueDate, document, fieldNames, "GENERIC_IssueDateIso", typeof(DateTime));
        // поле "окончание действия документа"
        AddDocumentField(result, DocumentField.ExpireDate, document, fieldNames, "GENERIC_ExpiryDateIso", typeof(DateTime));
      
        // Disposed only after all fields have been read, because the document processes these
        // images.
        foreach (var img in images)
        {
            img.Dispose();
        }
    }

    /// <summary>
    /// Each light's image is wrapped, recorded for disposal and registered with the document under
    /// that light source.
    /// </summary>
    private void AddImageToProcess(Document document, List<ImageData> images, LightSource light)
    {
        var image = Api.GetImage(light, ImageClipping.AUTO_ADAPTIVE, ImageOptimize.KEEP_15_DPI);
        if (image == null)
        {
            _logger.Trace($"No image '{light}'");
        }

        var imageData = new ImageData(image);
        images.Add(imageData);
        document.AddInputImage(imageData, light);
    }

    /// <summary>
    /// Only ParseException is swallowed; other exceptions propagate to the caller.
    /// </summary>
    private void HandleParseException(Action action)
    {
        try
        {
            action.Invoke();
        }
        catch (ParseException e)
        {
            _logger.Error(e, "ParseException. Message:" + e.Message);
            // ignore exception
        }
    }

    /// <summary>
    /// Used by the plug event handler, where a thrown exception would escape into the API's event
    /// dispatch.
    /// </summary>
    private void HandleApiExceptions(Action action)
    {
        try
        {
            action.Invoke();
        }
        catch (PsaException e)
        {
            _logger.Error(e, "PsaException. Message:" + e.Message);
        }
        catch (ParseException e)
        {
            _logger.Error(e, "ParseException. Message:" + e.Message);
        }
    }

    private DocumentType MapDocumentType(string type)
    {
        // Codes are compared case-sensitively. Unknown codes and null fall to Undefined.
        return type switch
        {
            "P" => DocumentType.Passport,
            "DL" => DocumentType.DriverLicense,
            "ID" => DocumentType.IdCard,
            "V" => DocumentType.Visa,
            "AR" => DocumentType.ForeignerPassport,
            _ => DocumentType.Undefined
        };
    }

    private void AddDocumentField(ScannedDocumentDto resultDto, DocumentField documentField, Document document,
        string[] fieldNames,
        string fieldName, Type type)
    {
        // A field is used only if it is both listed and returned non-null; otherwise it is skipped
        // without logging.
        if (fieldNames.Contains(fieldName))
        {
            var field = document.GetField(fieldName);
            if (field != null)
            {
                ParseAndAdd(resultDto, documentField, fieldName, field.Text, type);
            }
        }
    }

    private void AddDocumentField(ScannedDocumentDto resultDto, DocumentField documentField, MrzDescriptor mrzDescriptor,
        MrzDocField mrzField, Type type)
    {
        var mrzGetFlags = MrzGetFlags.MRZ_GET_DEFAULT;
        var field = mrzDescriptor.GetField(mrzField, mrzGetFlags);
        if (!string.IsNullOrEmpty(field))
        {
            // The enum name serves as the field name for the date helper.
            ParseAndAddMrz(resultDto, documentField, mrzField.ToString(), field, type);
        }
    }

    private void ParseAndAdd(ScannedDocumentDto resultDto, DocumentField documentField, string fieldName, string fieldText, Type type)
    {
        object value = fieldText;
        // тип данных for OCR/VIZ data "iso" variant, dd.MM.yyyy
        if (type == typeof(DateTime))
        {
            // Parsing follows the machine's current culture, so "15.03.1990" parses under a
            // culture using dd.MM.yyyy. A failure is logged and the field is omitted rather than
            // stored as text.
            if (!DateTime.TryParse(fieldText, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date))
            {
                _logger.Error($"Cannot parse field '{fieldName}' with value '{fieldText}' as a date.");
                return;
            }

            value = date;
        }

        resultDto.AddData(documentField, value);
    }

    /// <summary>
    ///     Parse mrz field
    /// </summary>
    private void ParseAndAddMrz(ScannedDocumentDto resultDto, DocumentField documentField, string fieldName,
        string fieldText, Type type)
    {
        object value = fieldText;

        // dd.MM.yyyy
        if (type == typeof(DateTime))
        {
            // The flag is true only for BirthDate and IssueDate. A null result means the date
            // could not be parsed, and the field is dropped.
            value = MrzHelper.TryParseMrzDate(fieldText, documentField.In(DocumentField.BirthDate, DocumentField.IssueDate), fieldName);
            if (value == null)
            {
                return;
            }
        }

        // MRZ values go through AddDataMrz, separately from the AddData path used for IDCollect
        // fields.
        resultDto.AddDataMrz(documentField, value);
    }
}
