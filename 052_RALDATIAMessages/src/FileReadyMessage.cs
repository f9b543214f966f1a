/*
 * Holds one Guid file id, read-only after the constructor sets it.
 */
using System;

namespace RALDATIA.Messages;

public class FileReadyMessage(Guid fileId)
{
    public Guid FileId { get; } = fileId;
}
