/*
 * Declares a single call that fetches an email template by its key and a language string.
 */
using GalraNo.EventsManagement.Abstractions.Models;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Clients
{
    public interface IEmailTemplateApiKeyClient
    {
        Task<EmailTemplateDto> GetEmailTemplateByKey(string key, string language, CancellationToken cancellationToken);
    }
}
