/*
 * Holds one Guid file id, read-only once the constructor has assigned it.
 */
using System;

namespace RALDATIA.Messages;

public class ReleaseFileMessage(Guid fileId)
{
    public Guid FileId { get; } = fileId;
}
