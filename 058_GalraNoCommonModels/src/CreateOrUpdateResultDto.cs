/*
 * Outcome of creating or updating one entity: the result kind, the internal id, the external id
 * and a message.
 */
using System;
using GalraNo.Common.Models.Enums;

namespace GalraNo.Common.Models
{
    public class CreateOrUpdateResultDto
    {
        public CreateOrUpdateResultDto()
        {
        }

        public CreateOrUpdateResultDto(CreateOrUpdateResult result, string externalId)
        {
            Result = result;
            ExternalId = externalId;
        }

        /// <summary>
        /// Chains to the two-argument constructor for result and external id; that shorter form
        /// leaves Id as Guid.Empty and Message null.
        /// </summary>
        public CreateOrUpdateResultDto(CreateOrUpdateResult result, Guid id, string externalId, string message)
            : this(result, externalId)
        {
            Id = id;
            Message = message;
        }

        public CreateOrUpdateResult Result { get; set; }
        public Guid Id { get; set; }
        public string ExternalId { get; set; }
        public string Message { get; set; }
    }
}
