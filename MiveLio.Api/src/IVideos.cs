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
    /// IVideos operations.
    /// </summary>
    public partial interface IVideos
    {
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<System.Collections.Generic.IList<MiveLio.Api.Models.Video>>> GetVideosWithOperationResponseAsync(System.Threading.CancellationToken cancellationToken = default(CancellationToken));
        /// <param name='cancellationToken'>
        /// The cancellation token.
        /// </param>
        System.Threading.Tasks.Task<Microsoft.Rest.HttpOperationResponse<string>> RequestVideoDataWithOperationResponseAsync(string id, Models.Receipt receipt, System.Threading.CancellationToken cancellationToken = default(CancellationToken));
    }
}
