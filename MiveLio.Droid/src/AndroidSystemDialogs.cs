using Android.Content;
using Android.Text;
using Xamarin.Forms;

namespace MiveLio
{
    /// <summary>
    /// Android implementation of ISystemDialogs.
    /// </summary>
    public class AndroidSystemDialogs : ISystemDialogs
    {
        /// <summary>
        /// Hands a send intent to the mail apps; the content is HTML, so its tags become line
        /// breaks and the like rather than showing literally. Recipients may be null.
        /// </summary>
        public void ComposeMail(string subject, string content, string[] recipients)
        {
            Intent email = new Intent(Intent.ActionSend);
            email.SetType("message/rfc822");
            email.PutExtra(Intent.ExtraEmail, recipients);
            email.PutExtra(Intent.ExtraSubject, subject);
            email.PutExtra(Intent.ExtraText, Html.FromHtml(content));
            Forms.Context.StartActivity(email);
        }
    }
}
