/*
 * Names one project to publish, plus a further sequence of project ids.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class PublishProjectDto
    {
        public Guid ProjectId { get; set; }

        public IEnumerable<Guid> ProjectIds { get; set; }
    }
}
