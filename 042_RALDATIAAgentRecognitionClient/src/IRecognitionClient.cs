/*
 * Declares one asynchronous call that turns an image stream into a mask recognition result.
 */
using RALDATIA.Agent.RecognitionClient.Dto;

namespace RALDATIA.Agent.RecognitionClient
{
    public interface IRecognitionClient
    {
        Task<MaskRecognitionDto> RecognizeMask(MemoryStream image);
    }
}
