/*
 * Body of the GetUserById call. The constructor requires the relation flags, and GetUserByIdCommon
 * fills UserId and the fingerprint flag.
 */
namespace RALDATIA.Integrations.Salto.Dto;

public class GetUserByIdRequest
{
    public GetUserByIdRequest(UserRelationSet returnRelations)
    {
        ReturnRelations = returnRelations;
    }

    public int UserId { get; set; }
    public UserRelationSet ReturnRelations { get; set; }
    public bool ReturnFingerprintIdAndNames { get; set; }
    public bool ReturnGrantedEndObjects { get; set; }
}
