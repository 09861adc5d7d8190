/*
 * Sets the page title from NavigationService and wires two buttons. One navigates to the forum
 * entry as AccountStatus.Anonym with no extra data, and the other opens a fixed web address.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiveLio.UiLogic;

namespace MiveLio
{
	public partial class NachAnmeldeInfo : ContentPage
	{
		public NachAnmeldeInfo()
		{
			InitializeComponent();

			Title = NavigationService.PaNachAnmeldeInfo;

			btnBlog.Clicked += (sender, e) =>
			{
				NavigationService.NavigateTo(new NavigationData(NavigationService.PaForum, AccountStatus.Anonym, null));
			};

			btnNewsletter.Clicked += (sender, e) =>
			{
				Device.OpenUri(new Uri("https://seu2.cleverreach.com/f/100000-100000/"));
			};

		}
	}
}
