/*
 * Lists the steps of an assigned exercise and opens a StepPlayerPage for the tapped step, with
 * that step stored as the exercise's SelectedItem.
 */
using MiveLio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveLio
{
    public partial class OverViewPage : ContentPage
    {
        private Exercise exercise;

        public Exercise Exercise
        {
            get
            {
                return this.exercise;
            }

            set
            {
                this.exercise = value;
                this.BindingContext = this.exercise;
                this.TrackList.ItemsSource = this.exercise.Steps;
                // Removing before adding keeps a second assignment from attaching the handler
                // twice.
                this.TrackList.ItemSelected -= this.TrackList_ItemSelected;
                this.TrackList.ItemSelected += this.TrackList_ItemSelected;
            }
        }

        public OverViewPage()
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "");
        }

        private void TrackList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
            {
                return;
            }

            // Stored on the exercise before the player page is created from it.
            this.exercise.SelectedItem = e.SelectedItem as Step;
            
            StepPlayerPage p = new StepPlayerPage(this.exercise);
            App.MDPage.Detail.Navigation.PushAsync(p);
            // Clearing lets the same step be tapped again; the null event this raises returns
            // early above.
            this.TrackList.SelectedItem = null;
        }
    }
}
