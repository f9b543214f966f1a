/*
 * Folder node for the hierarchy that IFolder describes, with identity, parent, creator, dates,
 * type, and link, share and sync fields. Children holds nested folders of the same type.
 * DebuggerDisplay shows name, type and id in the debugger.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.FileStorage.Abstractions.Models;

[DebuggerDisplay("Name={Name}, FolderType={FolderType}, Id={Id}")]
[SuppressMessage("Performance", "CA1819:Properties should not return arrays", Justification = "This object is serializable")]
public class FolderDto : IFolder<FolderDto>
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid ParentId { get; set; }
    public Guid CreatedBy { get; set; }
    public string CreatedByUserName { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime ModifiedDate { get; set; }
    public DateTime? DeletedDate { get; set; }
    /// <summary>
    /// Under System.Text.Json this property is read and written as "folders", so renaming the
    /// attribute changes the wire name.
    /// </summary>
    [JsonPropertyName("folders")]
    public FolderDto[] Children { get; set; }
    public FolderType FolderType { get; set; }
    public bool IsLink { get; set; }
    public bool IsShared { get; set; }
    public DateTime? LastSyncTimestamp { get; set; }
}
