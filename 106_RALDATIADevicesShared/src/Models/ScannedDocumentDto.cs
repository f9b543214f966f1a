/*
 * Result of a document scan: three field dictionaries (general, MRZ and RFID), two image strings,
 * the document type, side flags and validity flags.
 */
using RALDATIA.Devices.Shared.Enums;
using System.Collections.Generic;

namespace RALDATIA.Devices.Shared.Models;

public class ScannedDocumentDto
{
    public Dictionary<string, object?> Data { get; set; } = new();
    public Dictionary<string, object?> DataMrz { get; set; } = new();
    public Dictionary<string, object?> DataRfid { get; set; } = new();
    public string? PhotoImage { get; set; }
    public string? Image { get; set; }
    public DocumentType DocumentType { get; set; }
    public bool TwoSideDocument { get; set; }
    public bool FrontSide { get; set; }
    public bool B900InkValid { get; set; }
    public bool CharactersValid { get; set; }
    public bool IcaoValid { get; set; }
    public bool AllChecksumsValid { get; set; }
    public bool UvDullnessValid { get; set; }

    /// <summary>
    /// Keys are the DocumentField name from ToString, and the indexer overwrites, so adding the
    /// same field twice keeps the last value.
    /// </summary>
    public void AddData(DocumentField documentField, object? value)
    {
        Data[documentField.ToString()] = value;
    }

    public void AddDataMrz(DocumentField documentField, object? value)
    {
        DataMrz[documentField.ToString()] = value;
    }

    public void AddDataRfid(DocumentField documentField, object? value)
    {
        DataRfid[documentField.ToString()] = value;
    }
}
