/*
 * Keeps an in-memory set of file ids currently being printed; Store returns false for an id
 * already present, and GetFilesIds returns a copied array.
 */
using RALDATIA.Agent.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RALDATIA.Agent.Services;

/// <summary>
/// Print queue repository
/// </summary>
public class PrintQueueRepository : IPrintQueueRepository
{
    private readonly HashSet<Guid> _printQueue = new();

    /// <inheritdoc />
    public bool Store(Guid fileId) => _printQueue.Add(fileId);

    /// <inheritdoc />
    public void Remove(Guid fileId) => _printQueue.Remove(fileId);

    /// <inheritdoc />
    public Guid[] GetFilesIds() => _printQueue.ToArray();
}
