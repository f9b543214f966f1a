/*
 * Carries a company's optional consent file id and its currency as settable properties.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.UserManagement.Models
{
    public sealed class CompanyInfoDto
    {
        /// <summary>
        /// Nullable, so it can hold no file id at all.
        /// </summary>
        public Guid? ConsentFileId { get; set; }

        public Currency Currency { get; set; }
    }
}
