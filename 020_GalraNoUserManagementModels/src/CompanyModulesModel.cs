/*
 * Request body carrying a set of module Guids.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.UserManagement.Models;

public class CompanyModulesModel
{
    public IEnumerable<Guid> Modules { get; set; }
}
