/*
 * Read-only id, e-mail, first name and last name shared by person models.
 */
using System;

namespace GalraNo.Common.Models.Interfaces
{
    public interface IPersonBasicProperties
    {
        public Guid Id { get; }

        public string Email { get; }

        public string FirstName { get; }

        public string LastName { get; }
    }
}
