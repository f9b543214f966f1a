/*
 * Describes one user group row for lists and implements IModelWithId through Id. Both its member
 * Users and the ModifiedBy user are given as UserNameDto.
 */
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.UserManagement.Models;

public sealed class UserGroupInListModel : IModelWithId
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Key { get; set; }

    public bool IsUseWorkspace { get; set; }

    public string Workspace { get; set; }

    public Guid CompanyId { get; set; }

    public UserNameDto[] Users { get; set; }

    public string Description { get; set; }

    public DateTime ModifiedDate { get; set; }

    public UserNameDto ModifiedBy { get; set; }
}
