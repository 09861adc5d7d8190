using MiveLio.ViewModel;
using System;
using Xamarin.Forms;

namespace MiveLio
{
    public class NavigationData
    {
        private String _title;

        /// <summary>
        /// Xamarin Form has the need to have unique Names for the pages, therefore we should use an id.
        /// </summary>
        public string Target { get; private set; } //Id of the Page

        public AccountStatus Restriction { get; private set; }

        public String Title
        {
            get
            {
                if (_title != null)
                    return _title;
                // Falls back to Target when no title was given.
                return Target;
            }
        }

        /// <summary>
        /// Indicates that the exercise should start autoplay if exercise id is the same.
        /// Will be reset to false if exercsie is successfully loaded.
        /// </summary>
        public bool AutoPlayExercise { get; set; }
        /// <summary>
        /// shows us, whether is is a zen story or not
        /// </summary>
        public bool isZenStory { get; set; }
        /// <summary>
        /// stores the id for the zen story
        /// </summary>
        public string idZenStory { get; set; }

        /// <summary>
        /// Xamarin Form has the need to have unique Names for the pages, therefore we should use an id.
        /// </summary>
        /// <param name="target">Id of the target to navigat to.</param>
        /// <param name="restriction">Minmum Status for that page.</param>
        /// <param name="title">Title to be shown in Page Header. If null, target will be used.</param>
        public NavigationData(String target, AccountStatus restriction, String title = null)
        {
            // Target doubles as the page id, so it must be set.
            if (target == null)
                throw new ArgumentException("'target' must be not null.");
            Target = target;
            Restriction = restriction;
            // A page starts out as no zen story; idZenStory stays null until it is set.
            isZenStory = false;
            _title = title;
        }

        /// <summary>
        /// The rule of NavigationService.NavigateTo: Anonym entries are open to everyone, any other
        /// needs an active membership and an account status at least as high as Restriction.
        /// </summary>
        public Boolean HasAccess()
        {
            AccountEntitlement ae = App.Instance.AccountInfo;
            return (Restriction <= ae.Status) && ae.IsMembershipActive || (Restriction == AccountStatus.Anonym);
        }

        /// <summary>
        /// Async void: it returns before the alert closes. Only anonymous users see the hint, and
        /// since the alert has a single button, navigation to "Anmeldung" always follows.
        /// </summary>
        public async void ShowUpsellingHint()
        {
            if (App.Instance.AccountInfo.Status == AccountStatus.Anonym)
            {
                await Application.Current.MainPage.DisplayAlert(Text.AnonymousHintTitle, Text.AnonymousHintBody, Text.AnonymousHintTitle);
                UiLogic.NavigationService.NavigateTo(new NavigationData("Anmeldung", AccountStatus.Anonym, null));
            }
        }
    }
}
