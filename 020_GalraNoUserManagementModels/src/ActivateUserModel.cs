/*
 * Request body pairing a user's Guid with a Guid access key.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class ActivateUserModel
{
    public Guid UserId { get; set; }
    public Guid AccessKey { get; set; }
}
