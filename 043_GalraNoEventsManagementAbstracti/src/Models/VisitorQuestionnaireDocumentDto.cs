using GalraNo.EventsManagement.Abstractions.Enums;
using System;

namespace GalraNo.EventsManagement.Abstractions.Models
{
    /// <summary>
    /// Represents a DTO (Data Transfer Object) for a visitor questionnaire document.
    /// </summary>
    public class VisitorQuestionnaireDocumentDto
    {
        /// <summary>
        /// Gets or sets the identifier of the questionair.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the status of the questionnaire document.
        /// </summary>
        public QuestionnaireDocumentStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the date of the questionnaire document.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the renewal date of the questionnaire document.
        /// </summary>
        public DateTime? RenewalDate { get; set; }

        /// <summary>
        /// Full name of the person the questionnaire document belongs to.
        /// </summary>
        public string FullName { get; set; }
    }
}
