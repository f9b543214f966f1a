/*
 * Extension methods map each DownloadFormat to a media type from MediaTypes and to a file
 * extension; a value outside the enum, such as (DownloadFormat)7, throws
 * ArgumentOutOfRangeException in both. A fixed array lists the content kinds that are files.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;


namespace GalraNo.Common.Domain.Abstractions.Helpers;

public static class ContentTypeHelper
{
    /// <summary>
    /// Excel pairs the OpenXml spreadsheet type with the .xlsx extension below, so a new format
    /// needs a case in both switches or it throws in one of them.
    /// </summary>
    public static string GetContentType(this DownloadFormat downloadFormat) =>
        downloadFormat switch
        {
            DownloadFormat.Pdf => MediaTypes.Pdf,
            DownloadFormat.Csv => MediaTypes.Csv,
            DownloadFormat.Excel => MediaTypes.OpenXml,
            _ => throw new ArgumentOutOfRangeException(nameof(downloadFormat), downloadFormat, null),
        };

    public static string GetFileExtension(this DownloadFormat downloadFormat) =>
        downloadFormat switch
        {
            DownloadFormat.Pdf => ".pdf",
            DownloadFormat.Csv => ".csv",
            DownloadFormat.Excel => ".xlsx",
            _ => throw new ArgumentOutOfRangeException(nameof(downloadFormat), downloadFormat, null),
        };
    
    /// <summary>
    /// Image, Video, PowerPoint and File are the file kinds; other ContentType values are left out.
    /// </summary>
    public static ContentType[] FilesContentTypes { get; } =
    {
        ContentType.Image,
        ContentType.Video,
        ContentType.PowerPoint,
        ContentType.File,
    };
}
