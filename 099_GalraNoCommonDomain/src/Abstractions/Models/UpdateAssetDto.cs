/*
 * Asset update keyed by Key, with string, date or number value slots.
 */
using System;

namespace GalraNo.Common.Domain.Abstractions.Models;

public class UpdateAssetDto
{
    public string Key { get; set; }
    
    public string StringValue { get; set; }
    
    public DateTime? DateValue { get; set; }
    
    public decimal? NumberValue { get; set; }
    
    public UpdateAssetDto() { }

    public UpdateAssetDto(string key, string stringValue)
    {
        Key = key;
        StringValue = stringValue;
    }
    
    /// <summary>
    /// Sets only the date; NumberValue has no constructor and must be assigned directly.
    /// </summary>
    public UpdateAssetDto(string key, DateTime dateValue)
    {
        Key = key;
        DateValue = dateValue;
    }
}
