/*
 * Basic person properties extended with a company id.
 */
using System;

namespace GalraNo.Common.Models.Interfaces
{
    public interface ICompanyPersonBasicProperties : IPersonBasicProperties
    {
        public Guid CompanyId { get; }
    }
}
