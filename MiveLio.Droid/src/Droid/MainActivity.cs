/*
 * Launcher activity that shows the splash theme, stores itself in Instance and starts
 * ContentActivity at once; NoHistory keeps it out of the back stack.
 */
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Android.OS;

namespace MiveLio.Droid
{
    //not let it change config with landscape orientation
    [Activity(Label = "SellaRex", Icon = "@drawable/icon", Theme = "@style/HfTheme.Splash", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class MainActivity : Activity
    {
        /// <summary>
        /// Read by AndroidFileAccess.CopyContent for asset access, and null until OnCreate runs.
        /// </summary>
        internal static MainActivity Instance;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Instance = this;
            StartActivity(typeof(ContentActivity));
        }
    }

    

}
