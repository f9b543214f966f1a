using Flurl.Http;

namespace RALDATIA.Agent.RecognitionClient.Extensions;

public static class FlurlResponseExtensions
{
    /// <summary>
    /// Returns the JSON body of a successful response; otherwise throws a FlurlHttpException whose
    /// message holds the status and the response body.
    /// </summary>
    public static async Task<T> EnsureSuccessStatusCodeReadContentReceiveJson<T>(this Task<IFlurlResponse> responseTask)
    {
        var response = await responseTask;
        if (!response.ResponseMessage.IsSuccessStatusCode)
        {
            var content = await response.GetStringAsync();
            throw new FlurlHttpException(new FlurlCall { Response = response, HttpResponseMessage = response.ResponseMessage, HttpRequestMessage = response.ResponseMessage.RequestMessage },
                $"Request failed with status {response.StatusCode}: {content}", null);
        }

        return await response.GetJsonAsync<T>();
    }
}
