/*
 * Turns a tapped menu entry into navigation. Exercise entries first pass an access check. They
 * then open, offer an update or offer a first download through the navigation service's exercise
 * handler. Other entries navigate directly, with a streaming notice before video pages until the
 * user turns it off. The heart button toggles an entry's text in the stored favourites, and the
 * list selection is cleared at the end so an entry can be tapped again.
 */
using MiveLio.UiLogic;
using MiveLio.Utils;
using MiveLio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveLio
{
    public partial class MenuPage : ContentPage
    {
        public MenuPage()
        {
            // The navigation service gets the model before the XAML is built, and the same
            // instance becomes the binding context below.
            Model = new MenuData();
            NavigationService.Initialize(Model);
            InitializeComponent();
            BindingContext = Model;

            MenuList.SelectedItem = null;

            MenuList.ItemSelected += MenuList_ItemSelected;

            Title = " ";
            Icon = "menu_light.png";
        }

        public MenuData Model { get; set; }

        private async void MenuList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var menuItem = (MenuLink)e.SelectedItem;
            if (menuItem != null)
            {
                // A tap on an entry that is already downloading is ignored, so a second tap cannot
                // start another download of the same exercise.
                if (menuItem.IsDownloading)
                {
                    return;
                }

                // A non-null exercise means the entry is an exercise; null means a plain page,
                // handled in the last branch.
                var exercise = NavigationService.ExerciseHandler.GetExercise(menuItem.NavigationTarget);

                if (exercise != null)
                {
                    if (menuItem.GetNavigationData().HasAccess())
                    {
                        // Runs before UpdateAvailable and IsDownloaded are read, so the branches
                        // below see the state after this check.
                        exercise.CheckAudioFile();
                        if (exercise.UpdateAvailable)
                        {
                            // Accepting marks the entry as downloading, deletes the local copy
                            // while ignoring any error, then downloads again; declining opens the
                            // existing copy.
                            if (await DisplayAlert("Update verfügbar", "Für diese Übung ist ein Update verfügbar. Möchtest du es jetzt laden?", "Jetzt laden", "Zur Übung"))
                            {
                                menuItem.IsDownloading = true;
                                try
                                {
                                    App.Instance.Plattform.FileAccess.Delete(exercise.Id, true);
                                }
                                catch
                                {
                                }

                                try
                                {
                                    await NavigationService.ExerciseHandler.DownloadExcercise(exercise, null);
                                }
                                catch (System.Exception ex)
                                {
                                    ExceptionHandler.Handle(ex);
                                }
                            }
                            else
                            {
                                NavigationService.NavigateTo(menuItem.GetNavigationData());
                                MenuList.SelectedItem = null;
                            }
                        }
                        else if (exercise.IsDownloaded)
                        {
                            NavigationService.NavigateTo(menuItem.GetNavigationData());
                            MenuList.SelectedItem = null;
                        }
                        else
                        {
                            // The exercise is not downloaded yet: on OK the entry is marked as
                            // downloading and the download is awaited; on cancel nothing opens.
                            if (await DisplayAlert("Übung noch nicht vorhanden.", "Diese Übung wurde noch nicht lokal gespeichert. Soll diese Übung jetzt heruntergeladen werden?", "OK", Text.Cancel))
                            {
                                menuItem.IsDownloading = true;
                                await NavigationService.ExerciseHandler.DownloadExcercise(exercise, null);
                            }
                        }
                    }
                    else
                    {
                        // Without access the exercise is neither opened nor downloaded; only the
                        // upselling hint is shown.
                        menuItem.GetNavigationData().ShowUpsellingHint();
                    }
                }
                else
                {
                    var navi = menuItem.GetNavigationData();
                    var page = navi.Target;
                    if (page == NavigationService.PaTagesImpuls)
                    {
                        NavigationService.NavigateTo(menuItem.GetNavigationData());
                    }
                    else
                    {
                        if (NavigationService.IsVideoPage(page))
                        {
                            var settings = Settings.Get();
                            if (!settings.SuppressStreamingWarning)
                            {
                                // The second button is the don't-show-again choice, for which
                                // DisplayAlert returns false, so that answer is stored and the
                                // notice is skipped later; either answer still navigates.
                                var confirmed = await DisplayAlert(Text.Notice, Text.VideoStreamingNotice, Text.Ok, Text.DontShowAgain);
                                if (!confirmed)
                                {
                                    settings.SuppressStreamingWarning = true;
                                    Settings.Set(settings);
                                }
                            }
                        }

                        NavigationService.NavigateTo(menuItem.GetNavigationData());
                    }
                }
            }

            // ItemSelected fires only when the selection changes, so clearing it lets the same
            // entry be chosen again; the null event this raises is caught by the null check above.
            MenuList.SelectedItem = null;
        }

        private void btnHeartTapped(object sender, System.EventArgs e)
        {
            var heartButton = sender as XLabs.Forms.Controls.ImageButton;
            var menuLink = (MenuLink)heartButton.BindingContext;
            Settings settings = Settings.Get();

            // Favourites are keyed by the entry's text; the Contains check makes a tap toggle
            // instead of adding a duplicate, and the whole settings object is saved after each
            // change.
            if (!settings.lFavoriten.Contains(menuLink.Text))
            {
                settings.lFavoriten.Add(menuLink.Text);
                menuLink.bEnableHeart = true;
            }
            else
            {
                settings.lFavoriten.Remove(menuLink.Text);
                menuLink.bEnableHeart = false;
            }
            Settings.Set(settings);
            heartButton.Image = menuLink.Heart;
        }
    }
}
