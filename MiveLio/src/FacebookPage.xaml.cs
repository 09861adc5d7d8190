/*
 * Wires one button to open a fixed web page through Device.OpenUri, and any exception from that
 * goes to ExceptionHandler.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveLio
{
	public partial class FacebookPage : ContentPage
	{
		public FacebookPage()
		{
			InitializeComponent();

			btnOpenFB.Clicked += BtnOpenFB_Clicked;
		}

		private void BtnOpenFB_Clicked(object sender, EventArgs e)
		{
			try
			{
				Device.OpenUri(new Uri("https://www.facebook.com/mivelio/"));
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}
	}
}
