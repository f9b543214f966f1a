/*
 * Id and name record that also carries a company id.
 */
using System;

namespace GalraNo.Common.Models.Dto
{
    public class ObjectIdCompanyIdName : ObjectIdWithName
    {
        public Guid CompanyId { get; set; }
    }
}
