/*
 * Declares one call that registers a TagesImpuls notification from a title and content.
 */
using Xamarin.Forms;

namespace MiveLio
{
    public interface INotificationTagesImpuls
    {
        void RegisterTagesImpulsNotification(string title, string content);
    }
}
