/*
 * Holds the person fields used for create and update; the company id is nullable.
 */
using System;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class PersonProperties
    {
        public Guid? CompanyId { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
