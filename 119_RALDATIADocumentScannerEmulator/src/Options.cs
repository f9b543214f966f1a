/*
 * Defines the emulator's XML configuration. Options holds repeated Document elements, and each
 * Document maps XML attributes to the values that Scan returns. Defaults describe one sample
 * passport, so an element with no attributes still yields complete data. Dates are kept as strings
 * so that a missing attribute, an empty one and the "undefined" marker can each be handled
 * differently.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.DocumentScanner.Emulator
{
    public class Options : DocumentScannerOptions
    {
        [XmlElement("Document")]
        public Document[] Documents { get; set; }
    }


    public class Document
    {
        public const string Undefined = "undefined";

        /// <summary>
        /// The comparison ignores case, so "UNDEFINED" also matches; null and empty strings do not
        /// match.
        /// </summary>
        public static bool IsUndefined(string value) => string.Equals(value, Undefined, StringComparison.OrdinalIgnoreCase);

        [XmlAttribute]
        public DocumentType DocumentType { get; set; } = DocumentType.Passport;

        [XmlAttribute]
        public bool TwoSideDocument { get; set; } = false;

        [XmlAttribute]
        public bool FrontSide { get; set; } = true;

        [XmlAttribute("IssueDate")]
        public string IssueDateString { get; set; }

        /// <summary>
        /// A missing attribute (null) gives the sample date. An empty string or "undefined" gives
        /// DateTime.MinValue, which Scan omits. Any other text is parsed with the invariant
        /// culture, so "2020-01-31" works and unparseable text makes DateTime.Parse throw.
        /// </summary>
        [XmlIgnore]
        public DateTime IssueDate => IssueDateString switch
        {
            null => new DateTime(2016, 10, 15),
            _ when IssueDateString == "" || IsUndefined(IssueDateString) => DateTime.MinValue,
            _ => DateTime.Parse(IssueDateString, CultureInfo.InvariantCulture)
        };

        [XmlAttribute("ExpiryDate")]
        public string ExpiryDateString { get; set; }

        /// <summary>
        /// Follows the same three cases as IssueDate, with a different sample default.
        /// </summary>
        [XmlIgnore]
        public DateTime ExpiryDate => ExpiryDateString switch
        {
            null => new DateTime(2036, 6, 20),
            _ when ExpiryDateString == "" || IsUndefined(ExpiryDateString) => DateTime.MinValue,
            _ => DateTime.Parse(ExpiryDateString, CultureInfo.InvariantCulture)
        };

        [XmlAttribute]
        public string DocumentNumber { get; set; } = "DE000025";

        [XmlAttribute]
        public string FirstName { get; set; } = "John";

        [XmlAttribute]
        public string LastName { get; set; } = "Doe";

        /// <summary>
        /// When left null or empty, the scanner uses its embedded sample image.
        /// </summary>
        [XmlAttribute]
        public string ImagePath { get; set; }

        [XmlAttribute]
        public string MrzFirstName { get; set; } = "John";

        [XmlAttribute]
        public string MrzLastName { get; set; } = "Doe";

        /// <summary>
        /// MRZ dates use six digits in the form YYMMDD: the default "161015" matches the default
        /// IssueDate of 2016-10-15.
        /// </summary>
        [XmlAttribute]
        public string MrzIssueDate { get; set; } = "161015";

        [XmlAttribute]
        public string MrzExpiryDate { get; set; } = "360620";

        [XmlAttribute]
        public string MrzBirthDate { get; set; } = "910110";

        [XmlAttribute]
        public bool UvDullnessValid { get; set; } = true;

    }

}
