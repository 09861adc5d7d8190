/*
 * Shows the user's current coaching booking or lets them start a new one, using the booking data
 * kept in Settings. The constructor checks the saved date and time: a booking still in the future
 * shows the cancel panel, otherwise the booking panel stays. The book button runs LoadConsulting,
 * which fetches the current record and builds the list of free 15-minute slots. It hands the list
 * and the record to ConsRegister through Settings before navigating there. The cancel button sends
 * a "Storno" update for the saved ID and slot number, and on a 204 answer it clears the saved
 * booking.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using MiveLio.UiLogic;
using MiveLio.Api.Models;
using Microsoft.Rest;
using MiveLio.Utils;
using Xamarin.Forms.Xaml;
using System.Globalization;
using MiveLio.Controls;
using System.Collections.ObjectModel;
// ReSharper disable RedundantNameQualifier
// ReSharper disable InvertIf

namespace MiveLio
{
	public partial class ConsultingPage : ContentPage
	{
		public ConsultingPage ()
		{
			InitializeComponent ();
			this.Title = "Live-Coaching mit Jan";

			// The booking panel is the default; it is swapped for the cancel panel only when a
			// saved booking is still left after the expiry check below.
			this.slBooking.IsVisible = true;
			this.slCancelling.IsVisible = false;
			this.lblWaiting.IsVisible = false;

			Settings mySettings = Settings.Get();

			// A null or empty date means nothing is booked: never booked, cancelled, or an expired
			// booking cleared on an earlier visit.
			if (!string.IsNullOrEmpty(mySettings.strConsDatum))
			{
				// Überprüfe ob der Termin schon vorbei ist
				string sDateAll = mySettings.strConsDatum + " " + mySettings.strConsUhrzeit;
				// Needs the date and time as ConsRegister saves them, "dd.MM.yyyy" and "HH:mm".
				// Any other shape, such as an empty time, makes ParseExact throw a
				// FormatException.
				DateTime dtConsDate = DateTime.ParseExact(sDateAll, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
				// A past booking has its fields blanked here on the Settings object. The labels
				// then show empty values, except the date line, which still uses sDateAll.
				if (dtConsDate < DateTime.Now)
				{
					mySettings.strConsLink = "";
					mySettings.strConsRaum = "";
					mySettings.strConsName = "";
					mySettings.strConsMail = "";
					mySettings.strConsDatum = "";
					mySettings.strConsUhrzeit = "";
				}

				this.lblName.Text = mySettings.strConsName;
				this.lblMail.Text = mySettings.strConsMail;
				this.lblDatumZeit.Text = sDateAll;
				this.lblLink.Text = mySettings.strConsLink;
				this.lblRaum.Text = mySettings.strConsRaum;
				// ReSharper disable once ObjectCreationAsStatement
				lblLink.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Device.OpenUri(new Uri(lblLink.Text))) });

				// Ist schon ein Termin vereinbart?
				if (mySettings.strConsDatum.Length > 0)
				{
					this.slBooking.IsVisible = false;
					this.slCancelling.IsVisible = true;
				}
			}

			//*****************************************************
			// Termin vereinbaren
			//*****************************************************
			btnConsRegister.Clicked += async (sender, e) =>
			{
				this.lblWaiting.TextColor = Color.Yellow;
				this.lblWaiting.Text = "Prüfe freie Termine! Bitte warten...";
				this.lblWaiting.IsVisible = true;
				// lade die aktuellen Termine
				if (await LoadConsulting())
				{
					NavigationService.NavigateTo(new NavigationData(NavigationService.PaConsRegister, AccountStatus.Anonym, null));
				}
			};

			//*****************************************************
			// Termin stornieren
			//*****************************************************
			btnConsCancel.Clicked += async (sender, e) =>
			{
				// DisplayAlert returns true only for the "Stornieren" button; "Abbruch" ends the
				// handler without a request.
				if (await this.DisplayAlert("Live-Coaching mit Jan", "Möchtest du die Teilnahme am Live-Coaching stornieren?", "Stornieren", "Abbruch"))
				{
					// The button is disabled while the request runs so the cancel cannot be sent
					// twice; each failure path below enables it again.
					this.btnConsCancel.IsEnabled = false;
					this.lblWaiting.IsVisible = true;
					Consulting _consulting = new Consulting();
					// A fresh record is loaded first. Its Id, Text and Infotrans are then
					// overwritten so the update points at the saved booking, with Text holding the
					// slot number as in the registration.
					await _consulting.LoadReceintConsultingDataAsync();
					_consulting.Id = mySettings.strConsID;
					_consulting.Text = mySettings.nConsSlotnummer.ToString();
					_consulting.Infotrans = "Storno";
					HttpOperationResponse resp;
					try
					{
						resp = await _consulting.UpdateConsultingWithOperationResponseAsync( _consulting);
					}
					catch (Exception ex)
					{
						// No answer at all, e.g. without a connection: told like a refusal.
						this.btnConsCancel.IsEnabled = true;
						ExceptionHandler.Handle(ex, "Achtung! Dein Termin konnte nicht storniert werden! Bitte prüfe deine Internetverbindung und versuche es dann noch mal oder melde dich beim Support.");
						return;
					}

					// Same success rule as in the registration: only 204 counts, and any other
					// code is shown with the server's status.
					if ((int)resp.Response.StatusCode == 204)
					{
						// alles geupdatet!
						mySettings.strConsName = "";
						mySettings.strConsMail = "";
						// A null date is what the constructor's IsNullOrEmpty check reads as no
						// booking, so the next visit shows the booking panel.
						mySettings.strConsDatum = null;
						mySettings.strConsUhrzeit = "";
						mySettings.strConsLink = "";
						mySettings.strConsID = null;
						mySettings.nConsSlotnummer = 0;
						Settings.Set(mySettings);

						this.lblWaiting.Text = "Dein Termin wurde storniert!";
						this.lblWaiting.TextColor = Color.Green;
						await this.DisplayAlert("Live-Coaching mit Jan", "Dein Termin wurde storniert! Du bekommst nun eine Bestätigungsmail.", "OK");
						App.Instance.Plattform.NotifierTagesImpuls.RegisterTagesImpulsNotification(Text.SellaRex, Text.ImpulsBody);
						NavigationService.NavigateTo(new NavigationData(NavigationService.PaMain, AccountStatus.Anonym, null));
					}
					else
					{
						this.btnConsCancel.IsEnabled = true;
						await this.DisplayAlert("Live-Coaching mit Jan", "Achtung! Dein Termin konnte nicht storniert werden! Bitte prüfe deine Internetverbindung und versuche es dann noch mal oder melde dich beim Support.\nFehlermeldung des Servers: " + resp.Response.StatusCode.ToString(), "OK");
					}
				}
			};
		}

		/// <summary>
		/// Fetches the current record and lists its free slots. If any exist, it stores the list
		/// and the record in Settings for ConsRegister. It returns whether any slot was found.
		/// </summary>
		protected async Task<bool> LoadConsulting()
		{
			Consulting _consulting = new Consulting();

			DateTime dtStart = DateTime.Now;

			// Lese Termine
			await _consulting.LoadReceintConsultingDataAsync();

			// warte etwas, damit die Daten auch wirklich angekommen sind
			while (DateTime.Now.Subtract(dtStart).Seconds < 1)
			{
				await Task.Delay(100);
			}

			// stelle aus den Termindaten die Slots zusammen, an denen kein User gebucht ist aber ein Termin-Link gesetzt wurde
			ObservableCollection<Settings.OneConsultingListItem> _lSlots = new ObservableCollection<Settings.OneConsultingListItem>();
			bool bFoundSomething = false;

			// A null Id means no record was loaded, which gives no slots and the no-slots message.
			if (_consulting.Id != null)
			{
				// erster Termin ist der aus Consulting
				string sUhrzeit = _consulting.TimeStart.Value.DateTime.ToUniversalTime().ToString("HH:mm");
				DateTime dt = DateTime.ParseExact(_consulting.DateWhen.Value.ToString("dd.MM.yyyy") + " " + sUhrzeit, "dd.MM.yyyy HH:mm", CultureInfo.InvariantCulture);
				// Slots are offered only when the first one starts more than a day from now; a
				// start 20 hours away gives an empty list.
				if (dt > DateTime.Now.AddDays(1))
				{
					// A slot counts as free when a link is set and no user entry exists; Nummer
					// records its position for ConsRegister.
					if (_consulting.LinkSlot1 != "" && _consulting.UserSlot1 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 1 });
						bFoundSomething = true;
					}

					// Each slot starts 15 minutes after the one before: with a first slot at
					// 18:00, slot 2 is at 18:15 and slot 10 at 20:15.
					dt = dt.AddMinutes(15);
					if (_consulting.LinkSlot2 != "" && _consulting.UserSlot2 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 2 });
						bFoundSomething = true;
					}
					dt = dt.AddMinutes(15);
					if (_consulting.LinkSlot3 != "" && _consulting.UserSlot3 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 3 });
						bFoundSomething = true;
					}
					dt = dt.AddMinutes(15);
					if (_consulting.LinkSlot4 != "" && _consulting.UserSlot4 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 4 });
						bFoundSomething = true;
					}
					dt = dt.AddMinutes(15);
					if (_consulting.LinkSlot5 != "" && _consulting.UserSlot5 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 5 });
						bFoundSomething = true;
					}
					dt = dt.AddMinutes(15);
					if (_consulting.LinkSlot6 != "" && _consulting.UserSlot6 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 6 });
						bFoundSomething = true;
					}
					dt = dt.AddMinutes(15);
					if (_consulting.LinkSlot7 != "" && _consulting.UserSlot7 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 7 });
						bFoundSomething = true;
					}
					dt = dt.AddMinutes(15);
					if (_consulting.LinkSlot8 != "" && _consulting.UserSlot8 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 8 });
						bFoundSomething = true;
					}
					dt = dt.AddMinutes(15);
					if (_consulting.LinkSlot9 != "" && _consulting.UserSlot9 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 9 });
						bFoundSomething = true;
					}
					dt = dt.AddMinutes(15);
					if (_consulting.LinkSlot10 != "" && _consulting.UserSlot10 == "" && dt > DateTime.Now)
					{
						_lSlots.Add(new Settings.OneConsultingListItem { Datum = _consulting.DateWhen.Value.ToString("dd.MM.yyyy"), Zeit = dt.ToString("HH:mm"), Nummer = 10 });
						bFoundSomething = true;
					}
				}
			}

			// With no free slot, the Settings from any earlier search stay as they were and the
			// user sees the contact message.
			if (!bFoundSomething)
			{
				// nix gefunden
				this.lblWaiting.Text = "Leider gibt es zur Zeit keinen freien Termin. Für eine individuelle Terminanfrage sende bitte eine E-Mail an: info@coaching.example";
				this.lblWaiting.TextColor = Color.Red;
				this.lblWaiting.IsVisible = true;
			}
			else
			{ 
				// das braucht man für ConsRegister
				Settings mySettings = Settings.Get();
				// ConsRegister reads lTempSlots in its constructor and actConsulting when booking,
				// so both must be set before the navigation.
				mySettings.lTempSlots = _lSlots;
				mySettings.actConsulting = _consulting;
				Settings.Set(mySettings);
			}

			return bFoundSomething;
		}
	}
}
