/*
 * Shows one FAQ item, fetched from NavigationService under the answers key and bound as the page's
 * data.
 */
using MiveLio.UiLogic;
using MiveLio.ViewModel;
using Xamarin.Forms;

namespace MiveLio
{
	public partial class FaqAnswerPage : ContentPage
	{
		FaqItem item;

		public FaqAnswerPage()
		{
			InitializeComponent();
            
			item =(FaqItem)NavigationService.GetParameter(NavigationService.PaFaqAnswers);

            BindingContext = item;
		}
	}
}
