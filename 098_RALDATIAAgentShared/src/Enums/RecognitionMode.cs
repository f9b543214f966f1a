/*
 * Defines recognition modes; Mask is the only member.
 */
namespace RALDATIA.Agent.Shared.Enums;

public enum RecognitionMode
{
    Mask,
}
