using System;

namespace GalraNo.Common.Domain.Entities
{
    /// <summary>
    /// Marks a property that is filtered with "like" on the client side.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ClientSideLikeFilterAttribute : Attribute
    {
    }
}
