namespace MiveLio.Api
{
    using Models;

    /// <summary>
    /// Extension methods for Quotes.
    /// </summary>
    public static partial class QuotesExtensions
    {
            /// <summary>
            /// Gets the most recent quote.
            /// </summary>
            public static async System.Threading.Tasks.Task<Quote> GetRecentQuoteAsync(this IQuotes operations, Receipt receipt, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
            {
                var _result = await operations.GetRecentQuoteWithOperationResponseAsync(receipt, cancellationToken).ConfigureAwait(false);
                return _result.Body;
            }
    }
}
