/*
 * Declares calls that report the app's version string, release number and package name.
 */
using Xamarin.Forms;

namespace MiveLio
{
    public interface IReleaseNumber
    {
        string GetVersionNumber();
        int GetReleaseNumber();
        string GetPackageName();
    }
}
