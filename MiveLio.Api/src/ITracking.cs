namespace MiveLio.Api
{
    using Microsoft.Rest;
    using Models;
    using System.Collections;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// ITracking operations.
    /// </summary>
    public partial interface ITracking
    {
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<object>> TrackEventWithOperationResponseAsync(System.Collections.Generic.IList<Models.TrackingEvent> apiEvents, System.Threading.CancellationToken cancellationToken = default(CancellationToken));
    }
}
