/*
 * Wraps a Guid array so a list of ids travels as one object.
 */
using System;
using JetBrains.Annotations;

namespace GalraNo.Common.Models.Dto
{
    [UsedImplicitly]
    public class IdsDto
    {
        public Guid[] Ids { get; set; }
    }
}
