using System;
using JetBrains.Annotations;

namespace GalraNo.Common.Models.Dto
{
    /// <summary>
    /// Id, display name and e-mail used for name and e-mail lookups.
    /// </summary>
    public class ObjectIdWithNameAndEmail : ObjectIdWithName
    {
        [UsedImplicitly]
        public ObjectIdWithNameAndEmail()
        {
        }

        public ObjectIdWithNameAndEmail(Guid id, String name, String email) : base(id, name)
        {
            Email = email;
        }

        public String Email { get; set; }
    }
}
