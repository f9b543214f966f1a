/*
 * Adds nothing to UserGroupUpdateModel, so creating a group and updating one take the same fields.
 */
namespace GalraNo.UserManagement.Models;

public class UserGroupCreateModel : UserGroupUpdateModel
{
}
