/*
 * Shows the quote of the month, loaded asynchronously, and binds a switch to the stored setting
 * for showing new quotes.
 */
using MiveLio.Business;
using MiveLio.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveLio
{
    public partial class QuotePage : ContentPage
    {
        public QuotePage()
        {
            InitializeComponent();
            Title = "Zitat des Monats";
            
            // LoadData is async void, so the constructor does not wait; the quote becomes the
            // binding context when it arrives, and load errors go to the exception handler.
            LoadData();
            Settings settings = Settings.Get();
            OnOffSwitch.IsToggled = settings.IsShowNewQuotes;
            OnOffSwitch.Toggled += (sender, e) =>
            {
                settings.IsShowNewQuotes = e.Value;
                Settings.Set(settings);
            };
        }

        private async void LoadData()
        {
            try
            {
                QuoteLoader qLoader = new QuoteLoader(App.Instance.Plattform.FileAccess);
                var quote = await qLoader.GetQuoteAsync(Settings.Get(), App.Instance.AccountInfo);
                BindingContext = quote;
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
    }
}
