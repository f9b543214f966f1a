/*
 * Holds a user id, two return flags and relation flags, matching the request shape but with
 * ReturnRelations allowed to be null.
 */
namespace RALDATIA.Integrations.Salto.Dto;

public class GetUserByIdResponse
{
    public int UserId { get; set; }
    public UserRelationSet? ReturnRelations { get; set; } = null;
    public bool ReturnFingerprintIdAndNames { get; set; }
    public bool ReturnGrantedEndObjects { get; set; }
}
