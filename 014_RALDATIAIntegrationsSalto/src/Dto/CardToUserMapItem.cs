/*
 * One entry of the card-to-user map read from company settings; SaltoManager matches Card exactly
 * to find UserId.
 */
namespace RALDATIA.Integrations.Salto.Dto;

public class CardToUserMapItem
{
    public int UserId { get; set; }
    public string Card { get; set; } = "";
}
