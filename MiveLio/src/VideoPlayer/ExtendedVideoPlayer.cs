/*
 * Derives from the Octane video player without adding or overriding any members.
 */
using Xamarin.Forms;

namespace MiveLio.VideoPlayer
{
    public class ExtendedVideoPlayer : Octane.Xam.VideoPlayer.VideoPlayer
    {
    }
}
