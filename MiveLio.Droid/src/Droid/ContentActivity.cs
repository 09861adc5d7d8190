/*
 * Starts the shared Forms app on Android. The activity initializes Forms, builds the platform
 * services (impulse notifications, file access, audio, mail dialogs, release number) and passes
 * them to App in one PlattformDependent object.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace MiveLio.Droid
{
    /// <summary>
    /// Hosts the Forms app with the Android platform services; MainActivity starts it.
    /// </summary>
    [Activity(Label = "SellaRex", Icon = "@drawable/icon", Theme = "@style/HfTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ContentActivity : FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Forms.Init must run before LoadApplication, because App and its pages need Forms to
            // be initialized.
            Forms.Init(this, bundle);
            var notifier = new AndroidNotificationTagesImpuls();
            var dialogs = new AndroidSystemDialogs();
            LoadApplication(new App(new PlattformDependent(notifier, new AndroidFileAccess(), new AndroidAudioPlayer(), dialogs, new AndroidReleaseNumber())));
        }
    }
}
