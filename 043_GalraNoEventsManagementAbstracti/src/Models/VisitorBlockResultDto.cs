/*
 * Reports the outcome of blocking a visitor: a BlockResult, an optional id, an external id and an
 * optional message.
 */
using System;
using GalraNo.EventsManagement.Abstractions.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorBlockResultDto
{
    /// <summary>
    /// Keeps a parameterless constructor, which C# would not supply once other constructors exist.
    /// All properties then start at their defaults.
    /// </summary>
    public VisitorBlockResultDto()
    {
    }

    public VisitorBlockResultDto(BlockResult result, Guid? id, string externalId)
    {
        Result = result;
        Id = id;
        ExternalId = externalId;
    }

    /// <summary>
    /// Chains to the three-argument constructor first and then sets Message.
    /// </summary>
    public VisitorBlockResultDto(
        BlockResult result,
        Guid? id,
        string externalId,
        string message) : this(result, id, externalId)
    {
        Message = message;
    }

    public BlockResult Result { get; set; }

    public Guid? Id { get; set; }

    public string ExternalId { get; set; }

    public string Message { get; set; }
}
