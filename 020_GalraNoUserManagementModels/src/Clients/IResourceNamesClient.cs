/*
 * Declares one lookup that maps resource ids to ObjectIdWithName entries.
 */
using GalraNo.Common.Models.Dto;
using System;
using System.Threading.Tasks;

namespace GalraNo.UserManagement.Models.Clients
{
    public interface IResourceNamesClient
    {
        Task<ObjectIdWithName[]> GetNames(Guid[] ids, System.Threading.CancellationToken cancellationToken = default);
    }
}
