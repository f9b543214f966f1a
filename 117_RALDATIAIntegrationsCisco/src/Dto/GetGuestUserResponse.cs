/*
 * Response wrapper holding the single guest user returned by a name lookup.
 */
namespace RALDATIA.Integrations.Cisco.Dto;

public class GetGuestUserResponse
{
    public GuestUserDto GuestUser { get; set; } = null!;
}
