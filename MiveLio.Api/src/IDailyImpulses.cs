using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.Rest;
using Newtonsoft.Json.Linq;
using MiveLio.Api.Models;

namespace MiveLio.Api
{
    /// <summary>
    /// Daily impulses area: listing all impulses and requesting one impulse's full data with a
    /// receipt.
    /// </summary>
    public interface IDailyImpulses
    {
        /// <summary>
        /// Resource: Retrieve all available daily impulses
        /// </summary>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        /// <return>
        /// A response object containing the response body and response headers.
        /// </return>
        Task<HttpOperationResponse<IList<DailyImpulse>>> GetDailyImpulsesWithOperationResponseAsync(CancellationToken cancellationToken = default(CancellationToken));
        
        /// <summary>
        /// Action: Request full DailyImpulse. A Receipt is sent alongside the request.
        /// </summary>
        /// <param name='id'>
        /// Required. The ID in string format.
        /// </param>
        /// <param name='receipt'>
        /// Optional. The receipt sent with the request.
        /// </param>
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        /// <return>
        /// A response object containing the response body and response headers.
        /// </return>
        Task<HttpOperationResponse<string>> RequestDailyImpulseDataWithOperationResponseAsync(string id, Receipt receipt, CancellationToken cancellationToken = default(CancellationToken));
    }
}
