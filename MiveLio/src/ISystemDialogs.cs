/*
 * Declares one call that composes a mail from a subject, body and recipient list.
 */
using Xamarin.Forms;

namespace MiveLio
{

    public interface ISystemDialogs
    {
        void ComposeMail(string subject, string content, string[] recipients);
    }
}
