/*
 * A guest user's id, which is Guid.Empty when none was returned, plus its login details.
 */
using System;

namespace RALDATIA.Integrations.Cisco.Dto;

public class GuestUserDto
{
    public Guid Id { get; set; }

    public GuestInfoDto GuestInfo { get; set; } = null!;
}
