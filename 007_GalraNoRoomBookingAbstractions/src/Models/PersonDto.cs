/*
 * Carries a person's id, company, external id, email and names, exposing them through three shared
 * interfaces; GetPersonsByEmail filters on its CompanyId and Email names.
 */
using System;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class PersonDto : IModelWithId, ICompanyPersonBasicProperties, IPersonBasicProperties
    {
        public Guid Id { get; set; }
        public Guid CompanyId { get; set; }
        public string ExternalId { get; set; }

        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
