/*
 * Email template fields: language, subject, location, template body, an optional imported file id,
 * template type and a flag for attaching an iCal file.
 */
using System.Text.Json.Serialization;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class EmailTemplateProperties
{
    public string Language { get; set; }

    public string Subject { get; set; }

    public string Location { get; set; }

    public string Template { get; set; }

    public Guid? ImportedFileId { get; set; }

    public TemplateType Type { get; set; }

    public bool AttachICal { get; set; }

    /// <summary>
    /// Concatenates Language with the enum member name of Type, so "de" and a member named Foo give
    /// "deFoo"; a null Language leaves just the name. JsonIgnore keeps this derived key out of
    /// JSON.
    /// </summary>
    [JsonIgnore]
    public string CompareKey => Language + Type.ToString();
}
