/*
 * Download formats that ContentTypeHelper maps to media types and extensions.
 */
namespace GalraNo.Common.Domain.Abstractions.Enums;

public enum DownloadFormat
{
    Pdf = 0,
    Csv = 1,
    Excel = 2,
}
