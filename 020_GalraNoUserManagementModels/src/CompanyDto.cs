/*
 * Full company view: every CompanyProperties member plus Id, the unlock PIN and an optional
 * ParentId.
 */
using System;

namespace GalraNo.UserManagement.Models
{
    public class CompanyDto: CompanyProperties
    {
        public Guid Id { get; set; }
        public string UnlockPlayerPin { get; set; }
        public Guid? ParentId { get; set; }
    }
}
