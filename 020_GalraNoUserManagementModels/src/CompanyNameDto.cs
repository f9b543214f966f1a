/*
 * Minimal company reference: Guid Id and display Name.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class CompanyNameDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
