namespace GalraNo.Common.Domain.Entities
{
    /// <summary>
    /// Entity that records who created it.
    /// </summary>
    public interface ICreatedByEntity
    {
    }
}
