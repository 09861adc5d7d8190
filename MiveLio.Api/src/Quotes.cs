namespace MiveLio.Api
{
    using Models;
    using System.Collections.Generic;

    /// <summary>
    /// Quotes operations.
    /// </summary>
    internal partial class Quotes : Microsoft.Rest.IServiceOperations<ApiClient>, IQuotes
    {
        /// <summary>
        /// Initializes a new instance of the Quotes class.
        /// </summary>
        internal Quotes(ApiClient client)
        {
            this.Client = client;
        }

        /// <summary>
        /// Gets a reference to the ApiClient
        /// </summary>
        public ApiClient Client { get; private set; }

        /// <summary>
        /// Gets the most recent quote.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<Quote>> GetRecentQuoteWithOperationResponseAsync(Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            if (receipt == null)
            {
                throw new System.ArgumentNullException("receipt");
            }
            var tracingParameters = new Dictionary<string, object>();
            tracingParameters.Add("receipt", receipt);
            return await this.Client.SendAsync<Quote>(this, "GetRecentQuoteAsync", tracingParameters, "POST", "/api/Quotes/Recent", receipt.SerializeJson(null), _responseDoc => { var _resultBody = new Quote(); _resultBody.DeserializeJson(_responseDoc); return _resultBody; }, cancellationToken).ConfigureAwait(false);
        }
    }
}
