/*
 * Reads the app's version name, version code and package name from Android's package manager
 * through the Xamarin.Forms context; flag 0 asks GetPackageInfo for no extra details.
 */
using Android.Content;
using Xamarin.Forms;

namespace MiveLio
{
    public class AndroidReleaseNumber : IReleaseNumber
    {
        public string GetVersionNumber()
        {
            Context context = Forms.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public int GetReleaseNumber()
        {
            Context context = Forms.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
        }

        public string GetPackageName()
        {
            Context context = Forms.Context;
            return context.PackageName;
        }
    }
}
