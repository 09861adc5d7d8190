namespace MiveLio.Api
{
    using Models;
    using System.Collections.Generic;

    /// <summary>
    /// Content operations.
    /// </summary>
    internal partial class Content : Microsoft.Rest.IServiceOperations<ApiClient>, IContent
    {
        /// <summary>
        /// Initializes a new instance of the Content class.
        /// </summary>
        internal Content(ApiClient client)
        {
            this.Client = client;
        }

        /// <summary>
        /// Gets a reference to the ApiClient
        /// </summary>
        public ApiClient Client { get; private set; }

        /// <summary>
        /// Gets the list of recent FAQs.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<FaqList>> GetRecentFaqWithOperationResponseAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            var tracingParameters = new Dictionary<string, object>();
            return await this.Client.SendAsync<FaqList>(this, "GetRecentFaqAsync", tracingParameters, "GET", "/api/Faq/Recent", null, _responseDoc => { var _resultBody = new FaqList(); _resultBody.DeserializeJson(_responseDoc); return _resultBody; }, cancellationToken).ConfigureAwait(false);
        }
    }
}
