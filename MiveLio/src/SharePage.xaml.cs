/*
 * Builds a page of share buttons that each send a German recommendation message and the _link
 * address to a mail composer, the SMS app or a social network's share URL. The constructor wires
 * every button the same way: a tap dims it to half opacity, waits 200 ms, runs the matching
 * handler and then restores full opacity. The handlers share only the _link field. The message
 * text is repeated in each handler as a percent-encoded literal, so a change to the wording must
 * be made in every one of them.
 */
namespace MiveLio
{
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public partial class SharePage : ContentPage
    {
        private string _link = "www.wellness-app.example";
        public SharePage()
        {
            this.InitializeComponent();

            // The delay lets the dimmed state show before the handler runs. The handlers are
            // synchronous and only issue an open or compose request, so opacity returns to 1 as
            // soon as that request has been made.
            this.btnMail.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    this.btnMail.Opacity = 0.5f;
                    await Task.Delay(200);
                    this.BtnMailTapped();
                    this.btnMail.Opacity = 1.0f;
                }),
            });

            this.btnFacebook.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    this.btnFacebook.Opacity = 0.5f;
                    await Task.Delay(200);
                    this.BtnFacebookTapped();
                    this.btnFacebook.Opacity = 1.0f;
                }),
            });
            this.btnTwitter.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    this.btnTwitter.Opacity = 0.5f;
                    await Task.Delay(200);
                    this.BtnTwitterTapped();
                    this.btnTwitter.Opacity = 1.0f;
                }),
            });

            this.btnWhatsapp.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    this.btnWhatsapp.Opacity = 0.5f;
                    await Task.Delay(200);
                    this.BtnWhatsappTapped();
                    this.btnWhatsapp.Opacity = 1.0f;
                }),
            });
            this.btnXing.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    this.btnXing.Opacity = 0.5f;
                    await Task.Delay(200);
                    this.BtnXingTapped();
                    this.btnXing.Opacity = 1.0f;
                }),
            });
            this.btnLinkedin.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    this.btnLinkedin.Opacity = 0.5f;
                    await Task.Delay(200);
                    this.BtnLinkedinTapped();
                    this.btnLinkedin.Opacity = 1.0f;
                }),
            });
            this.btnGoogleplus.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    this.btnGoogleplus.Opacity = 0.5f;
                    await Task.Delay(200);
                    this.BtnGoogleplusTapped();
                    this.btnGoogleplus.Opacity = 1.0f;
                }),
            });
            this.btnSMS.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    this.btnSMS.Opacity = 0.5f;
                    await Task.Delay(200);
                    this.BtnSMSTapped();
                    this.btnSMS.Opacity = 1.0f;
                }),
            });
        }

        /// <summary>
        /// Builds an HTML body, using &lt;br&gt; tags as line breaks, with a store link for each
        /// platform. It passes this body and the Text.SellaRex subject to the platform dialog
        /// service, with null as the third argument.
        /// </summary>
        private void BtnMailTapped()
        {
            var subject = Text.SellaRex;
            var body = @"Ich habe die App „sellarex“ entdeckt, die mir sehr gut gefällt. Bestimmt ist sie auch was für dich.<br>";
            body += @"Du findest sie hier:<br><br>";
            body += @"sellarex für iOS:<br>";
            body += @"https://itunes.apple.com/us/app/wellness-app/id0000000000<br><br>";
            body += @"sellarex für Android:<br>";
            body += @"https://play.google.com/store/apps/details?id=com.example.droid<br><br>";
            App.Instance.Plattform.Dialogs.ComposeMail(subject, body, null);
        }

        /// <summary>
        /// Puts the message and _link into the SMS body. iOS gets an encoded-space recipient
        /// followed by &amp;body=, while Android gets ?body= directly. On any other runtime
        /// platform the switch matches no case and nothing is opened.
        /// </summary>
        private void BtnSMSTapped()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    {
                        Device.OpenUri(new Uri("sms:%20" + "&body=" + "Ich%20habe%20die%20App%20„sellarex“%20entdeckt,%20die%20mir%20sehr%20gut%20gefällt.%0DBestimmt%20ist%20sie%20auch%20was%20für%20dich.%20" + _link));
                        break;
                    }

                case Device.Android:
                    {
                        Device.OpenUri(new Uri("sms:" + "?body=" + "Ich%20habe%20die%20App%20„sellarex“%20entdeckt,%20die%20mir%20sehr%20gut%20gefällt.%0DBestimmt%20ist%20sie%20auch%20was%20für%20dich.%20" + _link));
                        break;
                    }
            }
        }

        private void BtnFacebookTapped()
        {
            Device.OpenUri(new Uri("http://m.facebook.com/sharer.php?u=http%3A%2F%2F" + this._link + "&t=Ich%20habe%20die%20App%20„sellarex“%20entdeckt,%20die%20mir%20sehr%20gut%20gefällt.%0DBestimmt%20ist%20sie%20auch%20was%20für%20dich."));
        }

        private void BtnTwitterTapped()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    {
                        Device.OpenUri(new Uri("twitter://post?message=" + "Ich%20habe%20die%20App%20„sellarex“%20entdeckt,%20die%20mir%20sehr%20gut%20gefällt.%0DBestimmt%20ist%20sie%20auch%20was%20für%20dich." + "&url=" + _link));
                        break;
                    }

                case Device.Android:
                    {
                        Device.OpenUri(new Uri("https://twitter.com/intent/tweet?text=" + "Ich%20habe%20die%20App%20„sellarex“%20entdeckt,%20die%20mir%20sehr%20gut%20gefällt.%0DBestimmt%20ist%20sie%20auch%20was%20für%20dich." + "&url=" + _link));
                        break;
                    }
            }
        }

        private void BtnXingTapped()
        {
            Device.OpenUri(new Uri("https://www.xing.com/spi/shares/new?url=http%3A%2F%2F" + this._link));
        }

        /// <summary>
        /// Sends the bare _link as both url and source, a fixed title, and the message as summary.
        /// </summary>
        private void BtnLinkedinTapped()
        {
            Device.OpenUri(new Uri("http://www.linkedin.com/shareArticle?mini=true&url=" + this._link + "&title=Empfehlung&summary=Ich%20habe%20die%20App%20„sellarex“%20entdeckt,%20die%20mir%20sehr%20gut%20gefällt.%0DBestimmt%20ist%20sie%20auch%20was%20für%20dich.&source=" + this._link));
        }

        /// <summary>
        /// Only the bare link is passed, without a scheme.
        /// </summary>
        private void BtnGoogleplusTapped()
        {
            Device.OpenUri(new Uri("https://plus.google.com/share?url=" + this._link));
        }

        private void BtnWhatsappTapped()
        {
            try
            {
                Device.OpenUri(new Uri("whatsapp://send?text=" + "Ich%20habe%20die%20App%20„sellarex“%20entdeckt,%20die%20mir%20sehr%20gut%20gefällt.%0DBestimmt%20ist%20sie%20auch%20was%20für%20dich." + "%20" + "http%3A%2F%2F" + _link));
            }
            catch (Exception)
            {
                this.DisplayAlert("Whatsapp nicht installiert", "Um eine Empfehlung mit Whatsapp zu versenden muss Whatsapp installiert sein. Bitte installiere Whatsapp.", "OK");
            }
        }
    }
}
