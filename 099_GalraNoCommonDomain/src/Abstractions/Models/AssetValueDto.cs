/*
 * Keyed asset value with a string slot, nullable date and number slots, and non-nullable created
 * and modified timestamps.
 */
using System;

namespace GalraNo.Common.Domain.Abstractions.Models;

public class AssetValueDto
{
    public string Key { get; set; }
    
    public string StringValue { get; set; }
    
    public DateTime? DateValue { get; set; }
    
    public decimal? NumberValue { get; set; }

    public DateTime CreatedDate { get; set; }
    public DateTime ModifiedDate { get; set; }
}
