/*
 * Request that names one company by Guid.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class SigninSupportRequest
{
    public Guid CompanyId { get; set; }
}
