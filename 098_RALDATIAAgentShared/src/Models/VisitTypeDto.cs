/*
 * Visit type record with an id, a full name and a short name.
 */
using System;

namespace RALDATIA.Agent.Shared.Models
{
    public class VisitTypeDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string ShortName { get; set; }
    }
}
