using System;

namespace GalraNo.FileStorage.Abstractions.Models;

/// <summary>
/// Request to create a file record before its content is uploaded.
/// </summary>
public class CreateFileDto
{
    public Guid? FileId { get; set; }
    public string Name { get; set; }
    public string ContentType { get; set; }
    /// <summary>
    /// Total size in bytes; the upload that follows is expected to supply this many bytes.
    /// </summary>
    public long ContentLength { get; set; }
    /// <summary>
    /// If you set this flag to true then we doesn't split file to chunks and we will be waiting for file in one upload.
    /// </summary>
    public bool SinglePart { get; set; }
    /// <summary>
    /// Id of the company that file should belong to. If it's <see langword="null"/> then file is private.
    /// </summary>
    public Guid? CompanyId { get; set; }
    /// <summary>
    /// The id of the folder that the file belongs to.
    /// Will be set to root folder id if set to null
    /// </summary>
    public Guid? FolderId { get; set; }
    /// <summary>
    /// Copying json files with property "Secured": true
    /// </summary>
    public bool Secured { get; set; }
    /// <summary>
    /// Used together with FolderName; the flag's name suggests it creates or restores a folder by
    /// that name.
    /// </summary>
    public bool CreateOrRestoreFolder { get; set; }
    public string FolderName { get; set; }
}
