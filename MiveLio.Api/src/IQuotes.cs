namespace MiveLio.Api
{
    using Microsoft.Rest;
    using Models;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// IQuotes operations.
    /// </summary>
    public partial interface IQuotes
    {
        /// <param name='receipt'>
        /// The updated receipt received from either the Google or Apple store
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<Models.Quote>> GetRecentQuoteWithOperationResponseAsync(Models.Receipt receipt, System.Threading.CancellationToken cancellationToken = default(CancellationToken));
    }
}
