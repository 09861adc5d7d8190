namespace MiveLio.Api
{
    using Models;
    using System.Collections.Generic;

    /// <summary>
    /// Tracking operations.
    /// </summary>
    internal partial class Tracking : Microsoft.Rest.IServiceOperations<ApiClient>, ITracking
    {
        /// <summary>
        /// Initializes a new instance of the Tracking class.
        /// </summary>
        internal Tracking(ApiClient client)
        {
            this.Client = client;
        }

        /// <summary>
        /// Gets a reference to the ApiClient
        /// </summary>
        public ApiClient Client { get; private set; }

        /// <summary>
        /// Sends tracking events.
        /// </summary>
        public async System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<object>> TrackEventWithOperationResponseAsync(IList<TrackingEvent> apiEvents, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            if (apiEvents == null)
            {
                throw new System.ArgumentNullException("apiEvents");
            }
            var tracingParameters = new Dictionary<string, object>();
            tracingParameters.Add("apiEvents", apiEvents);
            return await this.Client.SendAsync<object>(this, "TrackEventAsync", tracingParameters, "POST", "/api/Tracking", TrackingEventCollection.SerializeJson(apiEvents, null), null, cancellationToken).ConfigureAwait(false);
        }
    }
}
