using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;
using Newtonsoft.Json.Linq;
using MiveLio.Api.Models;

namespace MiveLio.Api
{
    /// <summary>
    /// Content area of the service; its calls return the body together with the response headers.
    /// </summary>
    public interface IContent
    {
        /// <summary>
        /// Returns the list of recent FAQs.
        /// </summary>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        /// <return>
        /// A response object containing the response body and response headers.
        /// </return>
        System.Threading.Tasks.Task<HttpOperationResponse<FaqList>> GetRecentFaqWithOperationResponseAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
