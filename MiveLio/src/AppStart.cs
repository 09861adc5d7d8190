/*
 * Runs the startup sequence. FirstStart copies bundled payload files into app storage. Run then
 * refreshes the account status and, for an active membership, loads a quote through QuoteLoader. A
 * new quote is announced at once through NewQuoteAvailable or, while IgnoreNewQuotes is set, saved
 * in Settings as UnseenQuoteForStart.
 */
using MiveLio.Business;
using MiveLio.Utils;
using System;

namespace MiveLio
{
    public class AppStart
    {
        public event EventHandler NewQuoteAvailable;

        /// <summary>
        /// This is read only after the account update and the quote load have finished, so a caller
        /// can still change it after Run has returned at its first await.
        /// </summary>
        public bool IgnoreNewQuotes = false;

        public AppStart()
        {
        }

        public async void Run(Settings settings, IFileAccess fileAccess)
        {
            FirstStart(settings);

            AccountEntitlement account = App.Instance.AccountInfo;
            // update to check for premium and premium was canceled
            await account.UpdateStatus();
            if (account.IsMembershipActive)
            {
                QuoteLoader qLoader = new QuoteLoader(fileAccess);
                await qLoader.GetQuoteAsync(settings, account);
                if (qLoader.HasUpdates)
                {
                    //We only want to show new Quotes, when leave the welcome page.
                    if (IgnoreNewQuotes)
                    {
                        settings.UnseenQuoteForStart = true;
                        Settings.Set(settings);
                    }
                    else
                        NewQuoteAvailable?.Invoke(this, new EventArgs());
                }
            }
        }

        private void FirstStart(Settings settings)
        {
            PayloadPreparation pl = new PayloadPreparation();
            pl.CopyFile(Files.PlayerImagePlaceholder);
            //Do the first start routine and copy the files.
            if (!settings.IsAppInitializationDone)
            {
                try
                {
                    pl.CheckAndPrepare();
                    // The flag is set only after CheckAndPrepare succeeds; if it throws, the flag
                    // stays false and the whole preparation is retried on the next start.
                    settings.IsAppInitializationDone = true;
                    Settings.Set(settings);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex);
                }
            }
            // This runs on every start, so the bundled FAQ replaces the stored copy each time.
            pl.CopyFAQ();
        }
    }
}
