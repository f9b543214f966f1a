using System.Net.Http;
using System.Threading.Tasks;
using Flurl.Http;

namespace RALDATIA.Agent.GalraNoClient.Extensions
{
    public static class FlurlResponseExtensions
    {
        /// <summary>
        /// Returns the JSON body of a successful response; otherwise throws a FlurlHttpException
        /// whose message holds the status and the response body.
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

        /// <summary>
        /// Throws an HttpRequestException with the status and the response body when the status
        /// is not a success.
        /// </summary>
        public static async Task EnsureSuccessStatusCodeReadContent(this HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                throw new HttpRequestException($"Request failed with status {(int)response.StatusCode}: {content}", null, response.StatusCode);
            }
        }
    }
}
