/*
 * Id and name pair consumed by the ClientExtensions fill methods, which match items on Id and copy
 * Name.
 */
using System;
using JetBrains.Annotations;

namespace GalraNo.Common.Models.Dto
{
    public class ObjectIdWithName
    {
        [UsedImplicitly]
        public ObjectIdWithName()
        {
        }

        public ObjectIdWithName(Guid id, String name)
        {
            Id = id;
            Name = name;
        }

        public Guid Id { get; set; }
        public String Name { get; set; }
    }
}
