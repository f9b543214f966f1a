/*
 * Answers, for one reception id, whether it is in use; the second constructor sets both values.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class IsReceptionInUseResultDto
    {
        public IsReceptionInUseResultDto()
        {
        }

        public IsReceptionInUseResultDto(Guid id, bool inUse)
        {
            Id = id;
            InUse = inUse;
        }

        public Guid Id { get; set; }

        public bool InUse { get; set; }
    }
}
