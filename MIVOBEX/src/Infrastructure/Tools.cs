/*
 * Creates HTTP clients authorized with a shared static bearer token.
 */
using System.Net.Http;

namespace MIVOBEX.Infrastructure
{
    public class Tools
    {
        public static string AccessToken { get; set; }

        internal HttpClient GetClient()
        {
            HttpClient httpClient = new HttpClient();
            // The token is read now, so later AccessToken changes miss this client.
            httpClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + AccessToken);
            return httpClient;
        }

    }
}
