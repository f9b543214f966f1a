/*
 * Stored email template: EmailTemplateProperties plus the Guid Id required by IModelWithId.
 */
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class EmailTemplateDto : EmailTemplateProperties, IModelWithId
{
    public Guid Id { get; set; }
}
