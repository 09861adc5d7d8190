/*
 * Each time the page appears, it lists App.Instance's stored error and user text. Blank values are
 * skipped. If reading them throws, the exception message replaces all of the text.
 */
using System;
using Xamarin.Forms;

namespace MiveLio
{
	public partial class DebugInfoPage : ContentPage
	{
		public DebugInfoPage()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			string info = "";
			try
			{
				if (!string.IsNullOrWhiteSpace(App.Instance.Error))
				{
					info += "Error: " + App.Instance.Error + "\n";
					info += "\n\n---\n\n";
				}

				if(!string.IsNullOrWhiteSpace(App.Instance.User)) info += "User: " + App.Instance.User + "\n";
			}
			catch (Exception e)
			{
				info = e.Message;
			}

			Info.Text = info;
		}
	}
}
