namespace GalraNo.Common.Domain.Entities
{
    /// <summary>
    /// Entity that belongs to a company.
    /// </summary>
    public interface ICompanyEntity
    {
    }
}
