/*
 * Every public overload funnels into the private Handle(Exception, bool, String). That method
 * writes the error to debug output and, when the user should know, shows an alert on the main
 * thread. Passing custom text implies an alert, and that text replaces the generic German message;
 * Handle(ex) alone only logs.
 */
using Xamarin.Forms;

using System;
using System.Diagnostics;

namespace MiveLio
{
    public class ExceptionHandler
    {
        public static void Handle(Exception exception, bool userShouldKnow)
        {
            Handle(exception, userShouldKnow, String.Empty);
        }

        public static void Handle(Exception exception)
        {
            Handle(exception, false, String.Empty);
        }

        public static void Handle(Exception exception, String customText)
        {
            Handle(exception, true, customText);
        }

        private static async void Handle(Microsoft.Rest.HttpOperationException exception, bool userShouldKnow, String customText)
        {
            try
            {
                string content = exception.Response.Content;
                BreakOnEx(exception);
            }
            catch
            {
                BreakOnEx(exception);
            }
        }

        private static void Handle(Exception exception, bool userShouldKnow, String customText)
        {
            try
            {
                if (userShouldKnow)
                {
                    BreakOnEx(exception);
                    String title = "Fehler";
                    String text = "Es ist ein Fehler aufgetreten. Bitte beende die Anwendung und starte sie erneut.";
                    text = text + "Message: " + exception.Message;

                    if (!String.IsNullOrEmpty(customText))
                    {
                        text = customText;
                    }

                    // Alerts are posted to the main thread because callers such as
                    // ExerciseLoader's download task run on worker threads.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, text, Text.Ok);
                    });
                }
                else
                {
                    BreakOnEx(exception);
                }
            }
            catch
            {
                // Any failure while building or showing the alert, for example when there is no
                // MainPage yet, is swallowed after logging.
                BreakOnEx(exception);
            }
        }

        private static void BreakOnEx(Exception ex)
        {
            // Debug.Write calls are compiled in only for builds that define DEBUG.
            Debug.Write("Error:" + ex.Message);
            Debug.Write("Text: " + ex.StackTrace);
        }
    }
}
