/*
 * Login name and password of a guest user, both defaulting to empty strings.
 */
namespace RALDATIA.Integrations.Cisco.Dto;

public class GuestInfoDto
{
    public string UserName { get; set; } = "";

    public string Password { get; set; } = "";
}
