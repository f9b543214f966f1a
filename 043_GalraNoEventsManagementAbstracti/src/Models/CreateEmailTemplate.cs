/*
 * Create request: email template fields plus a notification Guid.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class CreateEmailTemplate : EmailTemplateProperties
{
    public Guid NotificationId { get; set; }
}
