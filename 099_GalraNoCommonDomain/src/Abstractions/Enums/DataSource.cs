/*
 * Data origins, with None as the zero default value.
 */
namespace GalraNo.Common.Domain.Abstractions.Enums;

public enum DataSource
{
    None = 0,
    AzureAd = 1,
    Custom = 2,
    Pimcore = 3,
}
