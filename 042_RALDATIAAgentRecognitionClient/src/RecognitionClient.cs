/*
 * Posts an image as multipart form data to a recognition service whose base address comes from app
 * settings, and reads the reply as a mask recognition result.
 */
using System.Globalization;
using System.Net.Http.Headers;
using RALDATIA.Agent.RecognitionClient.Dto;
using RALDATIA.Agent.RecognitionClient.Extensions;
using RALDATIA.Common;
using Flurl.Http;

using MaskRecognition = RALDATIA.Agent.RecognitionClient.Dto.MaskRecognitionDto;

namespace RALDATIA.Agent.RecognitionClient;

public class RecognitionClient : IRecognitionClient
{
    public const string ServiceUrlKey = "Recognition.ServiceUrl";

    private readonly FlurlClient _httpClient;

    public RecognitionClient(IAppSettingsProvider appSettingsProvider)
    {
        // The second argument is the default address given to the settings provider for this key.
        var connection = appSettingsProvider.GetValueOrDefault(ServiceUrlKey, "https://service.example/api");
        _httpClient = new FlurlClient(connection);
    }

    public async Task<MaskRecognition> RecognizeMask(MemoryStream image)
    {

        // The multipart boundary embeds the current local time, formatted with the invariant
        // culture.
        using (var content = new MultipartFormDataContent("Upload----" + DateTime.Now.ToString(CultureInfo.InvariantCulture)))
        {
            // The image is sent as the form field "file" with the file name "file.jpg".
            content.Add(new StreamContent(image), "file", "file.jpg");
            // AllowAnyHttpStatus stops Flurl from throwing on error status codes, so status
            // handling is left to the final extension call.
            return await _httpClient
                        .AllowAnyHttpStatus()
                        .Request("ft-mngr/persons/features/mask")
                        .PostAsync(content)
                        .EnsureSuccessStatusCodeReadContentReceiveJson<MaskRecognition>();
            
        }

    }
}
