/*
 * Keeps one quote in local storage and, for members, occasionally replaces the stored copy with
 * one downloaded from the server. The constructor copies the quote file from the payload folder if
 * it is missing, then loads it into a static field that all instances share. GetQuoteAsync wraps
 * that cached quote in a view model. It downloads only when more than 28 days have passed since
 * the last success, and saves the download only if it differs. CancelRequest cancels the token
 * passed to that download.
 */
using System;
using System.Threading.Tasks;
using MiveLio.Api;
using MiveLio.Api.Models;
using MiveLio.Utils;
using MiveLio.ViewModel;
using System.Threading;

using Quote = MiveLio.Api.Models.Quote;

using Receipt = MiveLio.Api.Models.Receipt;

using Settings = MiveLio.Utils.Settings;

namespace MiveLio.Business
{
    public class QuoteLoader
    {
        /// <summary>
        /// Static, so every loader shares it; each constructor overwrites it with the file's
        /// current content.
        /// </summary>
        private static Quote _quote;
        private ObjectSerializer _serializer;
        /// <summary>
        /// Created once per loader and never replaced, so after CancelRequest every later download
        /// by this loader gets an already-cancelled token.
        /// </summary>
        private CancellationTokenSource _cancelToken;

        /// <summary>
        /// Wenn true, then new Quote is available
        /// </summary>
        public bool HasUpdates { get; private set; }

        public bool IsCancelRequested
        {
            get { return _cancelToken.IsCancellationRequested; }
        }

        public QuoteLoader(IFileAccess fileAccess)
        {
            _cancelToken = new CancellationTokenSource();
            _serializer = new ObjectSerializer(fileAccess);

            // Copying the bundled quote on first run guarantees that Load below has a file to
            // read.
            if (!fileAccess.FileExists(Files.Quote))
            {
                var path = System.IO.Path.Combine(Files.PayloadFolder, Files.Quote);
                fileAccess.CopyContent(path, Files.Quote);
            }

            _quote = _serializer.Load<Quote>(Files.Quote);
            HasUpdates = false;
        }

        public async Task<ViewModel.Quote> GetQuoteAsync(Settings settings, AccountEntitlement accountInfo)
        {
            
            var duration = DateTime.Now - settings.LastSucessfullQuoteLoad;
            // Once a changed quote has been saved, this loader makes no further download attempts,
            // and non-members never trigger one.
            if (HasUpdates || !accountInfo.IsMembershipActive)
            {
                //Load only 1x per load
                //Load only when month changed
                //Load only from users with membership
                return new ViewModel.Quote(_quote);
            }
            // Days counts whole days, so 28 days and 23 hours gives 28 and no download; a fetch
            // needs at least 29 full days.
            if (duration.Days > 28)
            {
                // Any failure, including cancellation, leaves the file and the timestamp
                // untouched, so a later call retries.
                try
                {
                    var client = new ApiClient();
                    Receipt receipt = ReceiptFactory.Create();
                    var latestQuote = await client.Quotes.GetRecentQuoteAsync(receipt, _cancelToken.Token);

                    //Check if downloaded quote is differnet to the current on
                    if (latestQuote != null            
                        && (latestQuote.Author != _quote.Author || latestQuote.Id != _quote.Id || latestQuote.Text != _quote.Text))
                    {
                        // The timestamp moves only when the content differs, so an identical
                        // download leads to another attempt on every later call.
                        HasUpdates = true;
                        _serializer.Save<Quote>(latestQuote, Files.Quote);
                        settings.LastSucessfullQuoteLoad = DateTime.Now;
                        Settings.Set(settings);
                    }
                }                
                catch
                {
                    //Well is ok
                }
            }

            // _quote is not reassigned after a save, so the new quote is returned only after a new
            // loader reloads the file.
            return new ViewModel.Quote(_quote);
        }

        public void CancelRequest()
        {

            _cancelToken.Cancel();
        }
    }
}
