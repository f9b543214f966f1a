/*
 * Anything that exposes a read-only Guid identifier.
 */
using System;

namespace GalraNo.Common.Models.Interfaces
{
    public interface IModelWithId
    {
        Guid Id { get; }
    }
}
