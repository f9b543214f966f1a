/*
 * CompanyProperties plus a nullable CompanyId and a nullable ParentId.
 */
using System;

namespace GalraNo.UserManagement.Models
{
    public class CreateCompanyDto: CompanyProperties
    {
        public Guid? CompanyId { get; set; }
        public Guid? ParentId { get; set; }
    }
}
