/*
 * Anything that exposes a read-only external identifier string.
 */
namespace GalraNo.Common.Models.Interfaces
{
    public interface IModelWithExternalId
    {
        string ExternalId { get; }
    }
}
