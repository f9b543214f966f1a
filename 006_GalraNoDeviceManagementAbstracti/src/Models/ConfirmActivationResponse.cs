/*
 * Returns the activated device's identifier together with a TokenDto.
 */
using GalraNo.UserManagement.Models;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class ConfirmActivationResponse
{
    public Guid DeviceId { get; set; }
    public TokenDto Tokens { get; set; }
}
