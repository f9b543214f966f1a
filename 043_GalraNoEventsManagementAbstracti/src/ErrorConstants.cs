/*
 * Holds error-related constants: string keys in Keys and an error enum in Values. Most Values
 * members carry an ErrorCode attribute with a code and a message text.
 */
using GalraNo.Common.Models.Errors;
using System;

namespace GalraNo.EventsManagement.Abstractions
{
    public static class ErrorConstants
    {
        /// <summary>
        /// Key strings follow no single style. "Email" and "Languages" are capitalized and "pin" is
        /// lowercase. Some keys are hyphenated and one holds a space, so each must be used exactly
        /// as written.
        /// </summary>
        public static class Keys
        {
            public const string ExceptionMessage = "ExceptionMessage";

            public const string Email = "Email";
            public const string Pin = "pin";

            public const string ContactsMappingSetting = "Contacts mapping";

            public const string RequiredFields = "required-fields";
            public const string UniqueFields = "unique-fields";
            public const string Languages = "Languages";
            public const string ObjectType = "object-type";
            public const string RelatedObjectsNames = "related-objects-names";
        }

        /// <summary>
        /// Enum numbers and error codes are separate. From HtmlNotFound to EventVisitorNotFound the
        /// code number is the value plus one; for example, ReceptionInUse is 8 with EM009.
        /// </summary>
        public enum Values
        {
            /// <summary>
            /// Ok is 0 and NotSpecified is 1; neither has an ErrorCode attribute, so they carry no
            /// code or message.
            /// </summary>
            Ok = 0,
            NotSpecified = 1,

            [ErrorCode("EM003", "Archive must contain html file as an email body.")]
            HtmlNotFound = 2,

            [ErrorCode("EM004", "Error process archive.")]
            ErrorProcessArchive = 3,

            [ErrorCode("EM005", "The invitation is not sent to some visitor(s). Please check E-mail of the visitor(s).")]
            EmailNotDefined = 4,

            [ErrorCode("EM006", "The invitation template is not configured for the visitor's language(s).")]
            TemplateNotDefined = 5,

            [ErrorCode("EM007", "E-mail service is not available.")]
            SmtpError = 6,

            [ErrorCode("EM008", "Sending failed, please try again later.")]
            Another = 7,

            [ErrorCode("EM009", "Reception is in use.")]
            ReceptionInUse = 8,

            /// <summary>
            /// From here members have no explicit value, so each is the previous plus one and this
            /// one is 9. Inserting a member above any of them shifts every later number.
            /// </summary>
            [ErrorCode("EM010", "Archive must contain xlsx file as a main file.")]
            XlsxOrCsvNotFound,

            [ErrorCode("EM011", "Error parsing mapping. Check data format.")]
            ErrorParseMapping,

            [ErrorCode("EM012", "Error process mapping. Check data format.")]
            ErrorProcessMapping,

            [ErrorCode("EM013", "Validation unique fields failed.")]
            ValidationUniqueFieldsFailed,

            [ErrorCode("EM014", "Visitor is blocked.")]
            VisitorBlocked,

            [ErrorCode("EM015", "EventVisitor is not found.")]
            EventVisitorNotFound,

            /// <summary>
            /// No member carries EM016, so from here the code number is the value plus two:
            /// NoOnlineWorkflow is 15 with EM017, and ParkingBookingIsNotUpdated ends at 34 with
            /// EM036.
            /// </summary>
            [ErrorCode("EM017", "There is no workflow with activated Online registration.")]
            NoOnlineWorkflow,

            [ErrorCode("EM018", "This visit type is not linked to any workflow with activated Online registration.")]
            NoOnlineWorkflowWithVisitType,

            [ErrorCode("EM019", "Visitor type name is already in use.")]
            VisitorTypeNameAlreadyUsed,

            [ErrorCode("EM020", "Visitor is not found.")]
            VisitorNotFound,

            [ErrorCode("EM021", "Pin is not unique.")]
            PinIsNotUnique,

            [ErrorCode("EM022", "Name is not unique.")]
            NameIsNotUnique,

            [ErrorCode("EM023", "Object is in use.")]
            ObjectInUse,

            [ErrorCode("EM024", "Visitor is not approved.")]
            VisitorNotApproved,

            [ErrorCode("EM025", "Error process mapping. Mapping is empty.")]
            MappingIsEmpty,

            [ErrorCode("EM026", "Visitor is doesn't have an email.")]
            VisitorDoesNotHaveEmail,
            [ErrorCode("EM027", "Multiple checkin without checkout.")]
            MultipleCheckinWithoutCheckout,
            [ErrorCode("EM028", "Email limit reached.")]
            EmailLimitReached,
            [ErrorCode("EM029", "Email address unverified")]
            EmailAddressUnverified,

            [ErrorCode("EM030", "Multiple Visitors are matched for the criteria.")]
            MultipleVisitorsAreMatched,
            [ErrorCode("EM031", "Invalid configuration JSON.")]
            InvalidConfigurationJson,

            /// <summary>
            /// The last five members cover parking bookings, with values 30 to 34 and codes EM032
            /// to EM036.
            /// </summary>
            [ErrorCode("EM032", "Booking in the past is not allowed.")]
            ParkingBookingInThePast,

            [ErrorCode("EM033", "Booking must be within visit duration.")]
            ParkingBookingOutsideVisitDuration,

            [ErrorCode("EM034", "Visitor already has an active parking booking that overlaps with the requested time range.")]
            ParkingBookingOverlap,

            [ErrorCode("EM035", "Booking is not created.")]
            ParkingBookingIsNotCreated,

            [ErrorCode("EM036", "Booking is not updated.")]
            ParkingBookingIsNotUpdated,
        }
    }
}
