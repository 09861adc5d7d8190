/*
 * Plays one Video, which is also the page's binding context. Each time the page appears, a wait
 * label shows until the video's stream address has loaded, and leaving the page pauses the player.
 */
using System;
using Xamarin.Forms;
using MiveLio.ViewModel;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
namespace MiveLio
{
	public partial class VideoPage : ContentPage
	{
		Video _video;
		public VideoPage(Video video)
		{
			_video = video;

			Title = _video.Title;
			BindingContext = _video;

			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			lblWait.IsVisible = true;

			PrepareVideoAsync();
		}

		protected async Task PrepareVideoAsync()
		{
			await _video.LoadStreamURL();

			lblWait.IsVisible = false;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

			Player.Pause();
		}
	}
}
