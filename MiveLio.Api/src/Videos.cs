/*
 * The video counterpart of the exercise calls. GET /api/Videos returns the video list through
 * VideoCollection.DeserializeJson. POST /api/Video/{id}/Data sends a receipt as JSON and takes the
 * reply as a download link string. Both calls go through ApiClient.SendAsync with an operation
 * name and a tracing dictionary of the arguments.
 */
namespace MiveLio.Api
{
    using Models;
    using System.Collections.Generic;

    /// <summary>
    /// Videos operations.
    /// </summary>
    internal partial class Videos : Microsoft.Rest.IServiceOperations<ApiClient>, IVideos
    {
        /// <summary>
        /// Initializes a new instance of the Videos class.
        /// </summary>
        internal Videos(ApiClient client)
        {
            this.Client = client;
        }

        /// <summary>
        /// Gets a reference to the ApiClient
        /// </summary>
        public ApiClient Client { get; private set; }

        /// <summary>
        /// Gets all videos.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<IList<Video>>> GetVideosWithOperationResponseAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            var tracingParameters = new Dictionary<string, object>();
            // There is no request body, and the method group VideoCollection.DeserializeJson turns
            // the response document into the list.
            return await this.Client.SendAsync<IList<Video>>(this, "GetVideosAsync", tracingParameters, "GET", "/api/Videos", null, VideoCollection.DeserializeJson, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// A download link for a specific video.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<string>> RequestVideoDataWithOperationResponseAsync(string id, Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // A null id or receipt throws ArgumentNullException naming it, before any request is
            // built.
            if (id == null)
            {
                throw new System.ArgumentNullException("id");
            }
            if (receipt == null)
            {
                throw new System.ArgumentNullException("receipt");
            }
            var tracingParameters = new Dictionary<string, object>();
            tracingParameters.Add("id", id);
            tracingParameters.Add("receipt", receipt);
            // The escaped id keeps characters such as '/' from splitting the path. The receipt is
            // the JSON body, and the response document is cast straight to string.
            return await this.Client.SendAsync<string>(this, "RequestVideoDataAsync", tracingParameters, "POST", "/api/Video/" + System.Uri.EscapeDataString(id) + "/Data", receipt.SerializeJson(null), _responseDoc => (string)_responseDoc, cancellationToken).ConfigureAwait(false);
        }
    }
}
