/*
 * Wraps one string, and creating an instance requires passing its initial value.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class StringValue
{
    public StringValue(string value)
    {
        Value = value;
    }

    public string Value { get; set; }
}
