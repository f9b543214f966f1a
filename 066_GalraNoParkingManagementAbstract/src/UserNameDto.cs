/*
 * Pairs a user identifier with a display name.
 */
using System;

// ReSharper disable once CheckNamespace
namespace GalraNo.ParkingManagement.Abstractions.Models;

public sealed class UserNameDto
{
    public Guid Id { get; set; }

    public string FullName { get; set; }
}
