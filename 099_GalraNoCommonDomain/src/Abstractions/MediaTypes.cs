/*
 * Media type strings for spreadsheet, CSV and PDF downloads, used by ContentTypeHelper.
 */
namespace GalraNo.Common.Domain.Abstractions;

public static class MediaTypes
{
    public const string OpenXml = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
    public const string Csv = "text/csv";
    public const string Pdf = "application/pdf";
}
