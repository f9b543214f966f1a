/*
 * Settable visitor record: id, email, first name, last name and company name.
 */
using System;

namespace RALDATIA.Agent.Shared.Models
{
    public class VisitorDto
    {
        public Guid Id { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
    }
}
