namespace MiveLio.Api
{
    using Models;
    using System.Threading.Tasks;

    /// <summary>
    /// Extension methods for Videos.
    /// </summary>
    public static partial class VideosExtensions
    {
            /// <summary>
            /// All videos.
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static System.Collections.Generic.IList<Video> GetVideos(this IVideos operations)
            {
                // Runs the async call on the thread pool and blocks for its result, so a caller on
                // a thread with a synchronization context does not deadlock waiting for a
                // continuation that needs that same thread. GetAwaiter().GetResult() rethrows the
                // original exception instead of wrapping it in an AggregateException.
                return System.Threading.Tasks.Task.Factory.StartNew(s => ((IVideos)s).GetVideosAsync(), operations, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskCreationOptions.None, System.Threading.Tasks.TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// All videos.
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.Collections.Generic.IList<Video>> GetVideosAsync(this IVideos operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // ConfigureAwait(false) keeps the continuation off the caller's context, which the
                // blocking wrapper above depends on.
                var _result = await operations.GetVideosWithOperationResponseAsync(cancellationToken).ConfigureAwait(false);
                // Only the body is returned; the request, response and headers are discarded, so
                // callers needing status or headers must use the operation response method
                // directly.
                return _result.Body;
            }

            /// <summary>
            /// A download link for a specific video.
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='id'>
            /// The id for the requested item.
            /// </param>
            /// <param name='receipt'>
            /// The receipt for this request. This should be the content of the receipt as
            /// returned by iOS as a Base64 encoded string.
            /// </param>
            public static string RequestVideoData(this IVideos operations, string id, Receipt receipt)
            {
                // Same blocking pattern as GetVideos; id and receipt are captured by the lambda,
                // and no cancellation token can be passed through this overload.
                return System.Threading.Tasks.Task.Factory.StartNew(s => ((IVideos)s).RequestVideoDataAsync(id, receipt), operations, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskCreationOptions.None, System.Threading.Tasks.TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// A download link for a specific video.
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='id'>
            /// The id for the requested item.
            /// </param>
            /// <param name='receipt'>
            /// The receipt for this request. This should be the content of the receipt as
            /// returned by iOS as a Base64 encoded string.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<string> RequestVideoDataAsync(this IVideos operations, string id, Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // Null checks on id and receipt happen inside the operation response method, so an
                // ArgumentNullException surfaces here as a faulted task.
                var _result = await operations.RequestVideoDataWithOperationResponseAsync(id, receipt, cancellationToken).ConfigureAwait(false);
                return _result.Body;
            }
    }
}
