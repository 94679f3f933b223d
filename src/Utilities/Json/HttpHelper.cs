/*
 * Fetches a URI built by UriQueryBuilder as a string with HTTP GET, with optional cancellation,
 * and can pass the text to JsonHelper for data-contract deserialization.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http;
using com.minera.Mvvm.Utilities.Uri;

namespace com.minera.Mvvm.Utilities.Json
{
    public class HttpHelper
    {
        public static async Task<string> DownloadStringAsync(UriQueryBuilder builder, CancellationTokenSource cancelHandler = null)
        {
            System.Uri dest = new System.Uri(builder.FormattedUri);

            using (HttpClient client = new HttpClient())
            {
                // A default registration does nothing when disposed, so the using below works with
                // or without a cancel source.
                CancellationTokenRegistration cancelRegistration = new CancellationTokenRegistration();

                if (cancelHandler != null)
                {
                    // Cancelling the source aborts the pending requests of this client only, and
                    // only until the download ends.
                    cancelRegistration = cancelHandler.Token.Register(client.CancelPendingRequests);
                }

                using (cancelRegistration)
                {
                    // Awaiting inside both usings keeps the client and the registration alive
                    // until the response text has arrived.
                    return await client.GetStringAsync(dest);
                }
            }
        }

        public static async Task<T> DownloadJsonObjectAsync<T>(UriQueryBuilder builder, CancellationTokenSource cancelHandler = null)
        {
            string downloadString = await DownloadStringAsync(builder, cancelHandler);

            return JsonHelper.DeserializeObject<T>(downloadString);
        }
    }
}
