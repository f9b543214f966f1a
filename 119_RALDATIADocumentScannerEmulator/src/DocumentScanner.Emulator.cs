/*
 * Emulates a document scanner that returns configured sample data instead of reading hardware.
 * DocumentScannerEmulatorType is exported through MEF and pairs a fixed Guid with the emulator
 * class. Scan reads the Document at DocumentIndex from Options.Documents and builds a
 * ScannedDocumentDto from it. The image is loaded from ImagePath or from an embedded sample and
 * encoded as Base64. Plain fields and MRZ fields are added only when they are not set to the
 * "undefined" marker, and image or index failures are raised as DeviceOperationException.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Common.Helpers;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Enums;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;
using NLog;


namespace RALDATIA.DocumentScanner.Emulator
{
    [Export(typeof(IDeviceType))]
    public class DocumentScannerEmulatorType : IDeviceType
    {
        public System.Guid Id { get { return new System.Guid("00000000-7B62-48BB-A09A-6A00FB1C0015"); } }
        public System.Type Type { get { return typeof(DocumentScannerEmulator); } }
    }

    public class DocumentScannerEmulator : DocumentScanner<Options>, IDocumentScannerEmulator
    {

        public override string ManufacturerName { get { return "Emulator"; } }
        public override string ModelName { get { return "Id Scanner"; } }

        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        private int _documentIndex;
        public int DocumentIndex
        {
            get { return _documentIndex; }
            set { SetProperty(ref _documentIndex, value); }
        }

        protected override Task<DeviceOperationResult> CheckInt()
        {
            // With no device to probe, the check reports success every time.
            return Task.FromResult(new DeviceOperationResult(true));
        }

        public override Task<ScannedDocumentDto> Scan()
        {
            // The default array is stored back into Options, so later scans reuse this one default
            // Document and its preset sample values.
            if (null == Options.Documents)
            {
                _logger.Warn("Documents are not defined. One default document will be created.");
                Options.Documents = new[]
                {
                    new Document()
                };
            }
            // DocumentIndex is zero-based, but the message shows it one-based: with index 2 and
            // two documents, it reports '3' greater than '2'.
            if (DocumentIndex >= Options.Documents.Length)
            {
                var error = $"Selected document index '{DocumentIndex + 1}' greater than documents count '{Options.Documents.Length}'";
                _logger.Error(error);
                throw new DeviceOperationException(new DeviceOperationResult(false, error));
            }

            var doc = Options.Documents[DocumentIndex];

            // The image is loaded before any fields are added, so a bad ImagePath aborts the scan
            // here.
            var result = new ScannedDocumentDto
            {
                DocumentType = doc.DocumentType,
                Image = ImageToBase64(GetDocumentImage(doc.ImagePath)),
                TwoSideDocument = doc.TwoSideDocument,
                FrontSide = doc.FrontSide,
                UvDullnessValid = doc.UvDullnessValid
            };

            AddData(result, DocumentField.DocumentNumber, doc.DocumentNumber);
            AddData(result, DocumentField.FirstName, doc.FirstName);
            AddData(result, DocumentField.LastName, doc.LastName);

            // Document.IssueDate returns DateTime.MinValue when its attribute is empty or
            // "undefined", which is how an issue date is left out.
            if (doc.IssueDate != System.DateTime.MinValue)
            {
                result.AddData(DocumentField.IssueDate, doc.IssueDate);
            }

            if (doc.ExpiryDate != System.DateTime.MinValue)
            {
                result.AddData(DocumentField.ExpiryDate, doc.ExpiryDate);
            }

            AddDataMrz(result, DocumentField.FirstName, doc.MrzFirstName);
            AddDataMrz(result, DocumentField.LastName, doc.MrzLastName);

            // MRZ dates are kept as text and parsed here; a value that TryParseMrzDate cannot turn
            // into a date comes back null and the field is skipped. The flag is true for the issue
            // and birth dates and false for the expiry date.
            if (!string.IsNullOrEmpty(doc.MrzIssueDate) && !Document.IsUndefined(doc.MrzIssueDate))
            {
                System.DateTime? date = MrzHelper.TryParseMrzDate(doc.MrzIssueDate, true, nameof(doc.MrzIssueDate));
                if (date != null)
                    result.AddDataMrz(DocumentField.IssueDate, date);
            }

            if (!string.IsNullOrEmpty(doc.MrzBirthDate) && !Document.IsUndefined(doc.MrzBirthDate))
            {
                System.DateTime? date = MrzHelper.TryParseMrzDate(doc.MrzBirthDate, true, nameof(doc.MrzBirthDate));
                if (date != null)
                    result.AddDataMrz(DocumentField.BirthDate, date);
            }

            if (!string.IsNullOrEmpty(doc.MrzExpiryDate) && !Document.IsUndefined(doc.MrzExpiryDate))
            {
                System.DateTime? date = MrzHelper.TryParseMrzDate(doc.MrzExpiryDate, false, nameof(doc.MrzExpiryDate));
                if (date != null)
                    result.AddDataMrz(DocumentField.ExpiryDate, date);
            }

            return Task.FromResult(result);
        }
        /// <summary>
        /// The "undefined" check ignores case; a null value is not treated as undefined and is
        /// still passed to AddData.
        /// </summary>
        private static void AddData(ScannedDocumentDto result, DocumentField field, string value)
        {
            if (!Document.IsUndefined(value))
            {
                result.AddData(field, value);
            }

        }
        private static void AddDataMrz(ScannedDocumentDto result, DocumentField field, string value)
        {
            if (!Document.IsUndefined(value))
            {
                result.AddDataMrz(field, value);
            }
        }

        /// <summary>
        /// A null or empty path falls back to the sample image embedded under this namespace plus
        /// ".pass-sample.jpg". Any exception from Image.FromFile is logged and rethrown as
        /// DeviceOperationException, with the path and the original message.
        /// </summary>
        private Image GetDocumentImage(string imagePath)
        {
            if (string.IsNullOrEmpty(imagePath))
            {
                return Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(DocumentScannerEmulator).Namespace + ".pass-sample.jpg"));
            }
            try
            {
                return Image.FromFile(imagePath);
            }
            catch (System.Exception ex)
            {
                var error = $"Error load image from path '{imagePath}'. Exception message: {ex.Message}";
                _logger.Error(ex, error);
                throw new DeviceOperationException(new DeviceOperationResult(false, error));
            }
        }
    }
}
