using System;
using System.Linq;
using MiveLio.UiLogic;
using MiveLio.Utils;
using MiveLio.ViewModel;
using Xamarin.Forms;

namespace MiveLio
{
	public partial class MainPage : ContentPage
	{
		public bool ShowTagesImpuls { get; set; }

		// Only the first main page gets one; it is run once, when that page first appears.
		private AppStart appStart;
		private DailyImpulse impuls;

		public MainPage()
		{
			InitializeComponent();
		}

		public MainPage(AppStart appStart) : this()
		{
			this.appStart = appStart;
			appStart.NewQuoteAvailable += AppStart_NewQuoteAvailable;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (appStart != null)
			{
				AppStart start = appStart;
				appStart = null;
				start.Run(Settings.Get(), App.Instance.Plattform.FileAccess);
			}
			if (ShowTagesImpuls)
				ShowDailyImpulse();
		}

		private void AppStart_NewQuoteAvailable(object sender, EventArgs e)
		{
			if (Settings.Get().IsShowNewQuotes)
				Device.BeginInvokeOnMainThread(() => NavigationService.NavigateTo(new NavigationData(NavigationService.PaQuote, AccountStatus.Anonym)));
		}

		/// <summary>
		/// One impulse a day: a new day takes the next impulse not yet shown, and when all were
		/// shown the round starts over.
		/// </summary>
		private void ShowDailyImpulse()
		{
			Settings settings = Settings.Get();
			var list = NavigationService.DailyImpulseHandler.DailyImpulseList;
			impuls = list.FirstOrDefault(i => i.Id == settings.DayImpuls);
			if (settings.DateForImpuls != DateTime.Today || impuls == null)
			{
				impuls = list.FirstOrDefault(i => !settings.ShownImpulses.Contains(i.Id));
				if (impuls == null)
				{
					settings.ShownImpulses.Clear();
					impuls = list.FirstOrDefault();
				}
				if (impuls == null)
					return;
				settings.ShownImpulses.Add(impuls.Id);
				settings.DayImpuls = impuls.Id;
				settings.DateForImpuls = DateTime.Today;
				Settings.Set(settings);
			}
			ImpulsLabel.Text = impuls.Title == null ? impuls.Text : impuls.Title + "\n" + impuls.Text;
			ImpulsLabel.IsVisible = true;
			ZenStoryButton.IsVisible = !string.IsNullOrEmpty(impuls.Id_zenstory);
		}

		/// <summary>
		/// Downloads the zen stories first if needed; the handler then sends "SleepStoryDownloaded"
		/// to this page, which opens the story.
		/// </summary>
		private async void ZenStoryButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				Exercise exercise = NavigationService.ExerciseHandler.GetExercise(Constants.ExIdZenStories);
				if (exercise.IsDownloaded)
					OpenZenStory(exercise);
				else
				{
					MessagingCenter.Unsubscribe<MainPage, string>(this, "SleepStoryDownloaded");
					MessagingCenter.Subscribe<MainPage, string>(this, "SleepStoryDownloaded", (page, arg) =>
					{
						MessagingCenter.Unsubscribe<MainPage, string>(this, "SleepStoryDownloaded");
						Device.BeginInvokeOnMainThread(() => OpenZenStory(exercise));
					}, this);
					await NavigationService.ExerciseHandler.DownloadExcercise(exercise, this);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		private void OpenZenStory(Exercise exercise)
		{
			NavigationService.NavigateTo(new NavigationData(Constants.ExIdZenStories, AccountStatus.Premium, exercise.Title)
			{
				AutoPlayExercise = true,
				isZenStory = true,
				idZenStory = impuls.Id_zenstory
			});
		}
	}
}
