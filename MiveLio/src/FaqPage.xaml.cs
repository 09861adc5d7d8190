/*
 * Shows a list of FAQ entries loaded from storage and, when one is tapped, opens its answers page
 * in the navigation stack of the master-detail page's detail area. The tapped item is stored as a
 * NavigationService parameter before that page is fetched and pushed, so the parameter must be set
 * first.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MiveLio.UiLogic;
namespace MiveLio
{
    public partial class FaqPage : ContentPage
    {
        public FaqPage()
        {
            InitializeComponent();

            FAQLoader faqLoader = new FAQLoader();
            FaqList faqs = faqLoader.LoadFromStorage();
            this.QuestionList.ItemsSource = faqs.Items;

            this.QuestionList.ItemSelected += QuestionList_ItemSelected;
        }

        private void QuestionList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing the selection below raises ItemSelected again with null, and returning
                // here keeps that second call from navigating.
                if (e.SelectedItem == null) return;

                NavigationService.SetParameters(NavigationService.PaFaqAnswers, e.SelectedItem);
                App.MDPage.Detail.Navigation.PushAsync(NavigationService.GetPage(NavigationService.PaFaqAnswers));

                // always deselect item, because all items are always relevant
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
    }
}
