/*
 * Collects a name and mail address for a new user, prefilled from the current account unless the
 * stored value is empty or "n/a". The page is its own binding context, so bindings on the page
 * resolve to these properties. A Register tap trims the mail, then checks privacy acceptance, name
 * and mail pattern in that order, and stops with an alert at the first failure. Only when all pass
 * are the inputs disabled, the user saved through AccountInfo.SaveUser and the next page opened.
 */
using MiveLio.UiLogic;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiveLio
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : ContentPage
    {
        public string Mail { get; set; }
        public string Name { get; set; }
        public bool ReceiveMail { get; set; }
        public bool PrivacyAccepted { get; set; }

        /// <summary>
        /// Built once and shared by all page instances; IgnoreCase lets uppercase letters pass the
        /// lowercase character classes.
        /// </summary>
        private static readonly Regex regex = new Regex(@"^(?(\"")(\"".+?(?<!\\)\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+\/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);

        public RegistrationPage()
        {
            var accountInfo = App.Instance.AccountInfo;
            
            string noInformationAvailable = "n/a";
            string m = accountInfo.UserAccount.Mail;
            string n = accountInfo.UserAccount.Name;

            // Starts true whatever the stored account holds.
            ReceiveMail = true;
            if (!string.IsNullOrEmpty(m) && m != noInformationAvailable) this.Mail = m;
            if (!string.IsNullOrEmpty(n) && n != noInformationAvailable) this.Name = n;

			// These are plain properties with no change notification, so they are filled before
			// BindingContext is assigned for the bound fields to show them.
			InitializeComponent();
            BindingContext = this;

            btnPrivacy.Clicked += (sender, e) => 
            {
                App.MDPage.Detail.Navigation.PushAsync(NavigationService.GetPage(NavigationService.PaPrivacy));
            };

            Register.Clicked += async (sender, e) => 
            {
                // A mail of only spaces becomes empty here and fails the empty check below; a null
                // mail stays null.
                Mail = Mail?.Trim();

                if (!PrivacyAccepted)
                {
                    await DisplayAlert("Datenschutz", "Bitte akzeptiere die Datenschutzerklärung, damit du sellarex nutzen kannst.", Text.Ok);
                    // Re-enabling on each failure leaves the form usable for another try.
                    SwitchEnabled(true);
                    return;
                }

                if (string.IsNullOrEmpty(Name))
                {
                    await DisplayAlert("Name", "Bitte gibt noch deinen Namen ein.", Text.Ok);
                    SwitchEnabled(true);
                    return;
                }
                if (string.IsNullOrEmpty(Mail) || !ValidateMail())
                {
                    await DisplayAlert("EMail", "Deine EMail Adresse konnte leider nicht erkannt werden.", Text.Ok);
                    SwitchEnabled(true);
                    return;
                }
                // Disabling the button keeps it from being tapped again while the user is saved
                // and the page changes.
                SwitchEnabled(false);

                App.Instance.AccountInfo.SaveUser(Name, Mail, ReceiveMail);
                
                NavigationService.NavigateTo(new NavigationData(NavigationService.PaNachAnmeldeInfo, AccountStatus.Anonym, null));
            };
        }

        private bool ValidateMail()
        {
            // Matches the trimmed Mail property, so surrounding spaces in the entry do not count.
            return regex.Match(Mail).Success;
        }
        private void SwitchEnabled(bool enabled)
        {
            NamEntry.IsEnabled = enabled;
            MailEntry.IsEnabled = enabled;
            Register.IsEnabled = enabled;
        } 
    }
}
