namespace MiveLio.Api
{
    using Microsoft.Rest;
    using Models;
    using System.Threading.Tasks;

    /// <summary>
    /// Extension methods for DailyImpulses.
    /// </summary>
    public static partial class DailyImpulsesExtensions
    {
            /// <summary>
            /// Gets the daily impulses for today (and a month ahead).
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            public static System.Collections.Generic.IList<DailyImpulse> GetDailyImpulses(this IDailyImpulses operations)
            {
                // Blocks on the async call from a thread-pool task so callers with a
                // synchronization context do not deadlock; exceptions come out unwrapped by
                // GetAwaiter().GetResult().
                return System.Threading.Tasks.Task.Factory.StartNew(s => ((IDailyImpulses)s).GetDailyImpulsesAsync(), operations, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskCreationOptions.None, System.Threading.Tasks.TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// Gets the daily impulses for today (and a month ahead).
            /// </summary>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
            public static async System.Threading.Tasks.Task<System.Collections.Generic.IList<DailyImpulse>> GetDailyImpulsesAsync(this IDailyImpulses operations, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // Only the deserialized list is returned; an empty body gives an empty list, not
                // null.
                var _result = await operations.GetDailyImpulsesWithOperationResponseAsync(cancellationToken).ConfigureAwait(false);
                // Response headers and status are dropped here; use the operation response method
                // when they are needed.
                return _result.Body;
            }

            /// <summary>
            /// A download link for text body of a specific daily impulse. You need to make
            /// a request for downloadData as an HTTP POST. On iOS you can use the latest
            /// receipt data that comes from an in-app purchase. See Apple's developer
            /// documentation on this at
            /// https://developer.apple.com/library/ios/releasenotes/General/ValidateAppStoreReceipt/Chapters/ReceiptFields.html#//apple_ref/doc/uid/TP40010573-CH106-SW1.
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
            public static string RequestDailyImpulseData(this IDailyImpulses operations, string id, Receipt receipt)
            {
                // The lambda captures id and receipt; the null checks on them run inside the async
                // method, so a missing argument surfaces as the thrown ArgumentNullException from
                // GetResult().
                return System.Threading.Tasks.Task.Factory.StartNew(s => ((IDailyImpulses)s).RequestDailyImpulseDataAsync(id, receipt), operations, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskCreationOptions.None, System.Threading.Tasks.TaskScheduler.Default).Unwrap().GetAwaiter().GetResult();
            }

            /// <summary>
            /// A download link for text body of a specific daily impulse. You need to make
            /// a request for downloadData as an HTTP POST. On iOS you can use the latest
            /// receipt data that comes from an in-app purchase. See Apple's developer
            /// documentation on this at
            /// https://developer.apple.com/library/ios/releasenotes/General/ValidateAppStoreReceipt/Chapters/ReceiptFields.html#//apple_ref/doc/uid/TP40010573-CH106-SW1.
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
            public static async System.Threading.Tasks.Task<string> RequestDailyImpulseDataAsync(this IDailyImpulses operations, string id, Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                // ConfigureAwait(false) is needed so the blocking wrapper above does not wait on
                // its own captured context.
                var _result = await operations.RequestDailyImpulseDataWithOperationResponseAsync(id, receipt, cancellationToken).ConfigureAwait(false);
                // May be null when the service returns an empty body.
                return _result.Body;
            }
    }
}
